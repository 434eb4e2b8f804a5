// Kinds of enemy counted by Level_Manager.Add_Kill.
public enum EnemyType { BattleShip, Crusier, Tank, Cannons, AircraftCarrier, OilTankers }
