// Growth stage of a field's crops.
public enum CropStatus { Growing, Ripe, Harvested }
