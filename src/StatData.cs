/// <summary>
/// One statistic: its value in the last run, the best run and the sum of all runs.
/// </summary>
public class StatData {

	public enum Metric { DISTANCE_COVERED, WASTE_DESTROYED, HITS_RECEIVED, JUMP_DISTANCE, ROCKS_GRABBED, TIME_PLAYED }

	public Metric metric;
	public long best;
	public long run;
	public long global;
}
