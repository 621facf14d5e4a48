/// <summary>
/// An objective of the current rank: reach targetValue on a game event, within one run (RUN) or
/// over all runs (TOTAL).
/// </summary>
public class ObjectiveDef {

	public enum CountType { RUN, TOTAL }

	public int id;
	public ProgressManager.GameEvent gameMetric;
	public CountType countType;
	public int targetValue;
	public int currentValue;
}
