// Kinds of farm machine.
public enum MachineType { Tractor, Harvester, Trolly }
