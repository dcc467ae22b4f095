/// <summary>
/// Quality tiers ordered Low, Mid and High as values 0 to 2, with UnKnow last at 3.
/// </summary>
public enum DevicesQualityLevel {
  Low,
  Mid,
  High,
  UnKnow
}
