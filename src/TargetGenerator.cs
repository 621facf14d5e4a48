/*
 * Builds a weighted table for picking random targets. CreateBuckets, run from Awake, groups
 * unlocked prefabs by kind. It appends consecutive buckets, each storing its cumulative end: bonus
 * targets rank by rank from the current rank down, then optional bomb and zapper buckets, then
 * toxic and animal buckets. GetNextTargetName draws a number below the last end, or below the end
 * of the bonus buckets, and returns the first bucket whose end exceeds it, so each bucket's chance
 * equals its width. GetNextTrashStorm picks a storm from a fixed percentage split gated by rank.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetGenerator : MonoBehaviour {

    /// <summary>
    /// Index 4 (1.0) is the peak weight. Ranks further below it get smaller multipliers, clamped at
    /// the last entry.
    /// </summary>
    private static float[] TARGET_FREQUENCY_MULTIPLIERS = new float[] {
        0.2f,
        0.4f,
        0.6f,
        0.8f,
        1.0f,
        0.4f,
        0.2f,
        0.1f,
        0.08f,
        0.06f,
        0.04f,
        0.02f,
        0.01f,
    };

    private static int FREQUENCY_TO_DISTRIBUTE = 1000;

    private int bonusTargetsLastBucketEnd = 0;

    private List<TargetDef> availableTargets = new List<TargetDef>();
    private List<Bucket> buckets = new List<Bucket>();

    private TrashStormDef[] trashStorms = {
        new TrashStormDef(TrashStormDef.Type.NORMAL, 0.5f, GameConstants.TARGET_MAX_APPLIED_FORCE, null, 1),
        new TrashStormDef(TrashStormDef.Type.TNT, 1.0f, 200.0f, new string[] {"Bomb"}, 5),
        new TrashStormDef(TrashStormDef.Type.SPECIAL, 0.5f, GameConstants.TARGET_MAX_APPLIED_FORCE,
            new string[] {"TargetBird", "TargetDog", "TargetSheep", "TargetPig"}, 10),
        new TrashStormDef(TrashStormDef.Type.TOXIC, 1.0f, 100.0f, new string[] {"Trash_Toxic_1", "Trash_Toxic_2", "Trash_Toxic_3"}, 15),
    };

    void Awake() {

        CreateBuckets();

    }

    private void CreateBuckets() {

        int rank = ProgressManager.Instance.rank;

        // The starting index is 4 - rank, and each lower rank moves one index to the right. At
        // rank 2, ranks 2, 1 and 0 get 0.6, 0.8 and 1.0. At rank 6, rank 2 peaks at 1.0 and ranks
        // 1 and 0 fall to 0.4 and 0.2.
        int multiplierIndex = Mathf.Clamp(4 - rank, 0, 4);

        Dictionary<int, RankInfo> bonusRankInfos = new Dictionary<int, RankInfo>();
        RankInfo toxicRankInfo = new RankInfo();
        RankInfo animalRankInfo = new RankInfo();

        foreach (GameObject target in TargetsResourceManager.Instance.targetsPrefabs.Values) {

            TargetProperties tp = target.GetComponent<TargetProperties>();

            if (target.GetComponent<BonusTarget>() != null && 
                ProgressManager.Instance.rank >= tp.unlockLevel) {

                RankInfo info;

                if (!bonusRankInfos.ContainsKey(tp.unlockLevel)) {
                    info = new RankInfo();
                    bonusRankInfos.Add(tp.unlockLevel, info);
                } else {
                    info = bonusRankInfos[tp.unlockLevel];
                }

                info.rank = tp.unlockLevel;

                // Targets with a fixed frequency take it out of the 1000-wide pool up front.
                // Targets with frequency 0 later share what remains in proportion to their points.
                if (tp.frequency == 0) {
                    info.pointsSum += tp.points;
                } else {
                    info.frequencyToDistribute -= tp.frequency;
                }
                info.targetsList.Add(target.name);

            } else if (target.GetComponent<ToxicTarget>() != null &&
                       ProgressManager.Instance.rank >= tp.unlockLevel) {

                if (tp.frequency == 0) {
                    toxicRankInfo.pointsSum += tp.points;
                } else {
                    toxicRankInfo.frequencyToDistribute -= tp.frequency;
                }

                toxicRankInfo.targetsList.Add(target.name);

            } else if (target.GetComponent<AnimalTarget>() != null &&
                       ProgressManager.Instance.rank >= tp.unlockLevel) {

                if (tp.frequency == 0) {
                    animalRankInfo.pointsSum += tp.points;
                } else {
                    animalRankInfo.frequencyToDistribute -= tp.frequency;
                }
                
                animalRankInfo.targetsList.Add(target.name);

            }

        }

        int currentMultiplierIndex = multiplierIndex;

        // At the maximum rank the top rank is left out of the bonus loop. Every rank from
        // localMaxRank down to 0 must have at least one unlocked bonus prefab, or the dictionary
        // lookup throws.
        int localMaxRank = rank == GameConstants.MAX_RANK ? rank - 1 : rank;

        for (int i = localMaxRank; i >= 0; i--) {
            
            RankInfo info = bonusRankInfos[i];

            CreateBucketsForRankInfo(info, TARGET_FREQUENCY_MULTIPLIERS[currentMultiplierIndex]);
            
            currentMultiplierIndex = Mathf.Clamp(currentMultiplierIndex + 1, 0, TARGET_FREQUENCY_MULTIPLIERS.Length - 1);

        }

        // This end bounds draws when only bonus targets are wanted.
        bonusTargetsLastBucketEnd = buckets[buckets.Count - 1].end;

        // Bonus buckets are treated as 80% of the whole, and bonusFrequency is the other 20%. A
        // bonus end of 800 gives 200: bomb 80, zapper 20, toxic 50 and animal 50.
        int bonusFrequency = Mathf.RoundToInt((buckets.Count == 0 ? 0 : bonusTargetsLastBucketEnd) / 0.8f * 0.2f);

        string bombName = "Bomb";
        TargetProperties bombTargetProperties = TargetsResourceManager.Instance.targetsPrefabs[bombName].GetComponent<TargetProperties>();

        if (rank >= bombTargetProperties.unlockLevel) {

            int bombBucketStart = buckets.Count == 0 ? 0 : buckets[buckets.Count - 1].end;
            int bombFrequency = Mathf.RoundToInt(bonusFrequency * 0.4f);
            bombBucketStart += bombFrequency;
            buckets.Add(new Bucket(bombName, bombBucketStart));

        }

        string zapperName = "Zapper";
        TargetProperties zapperTargetProperties = TargetsResourceManager.Instance.targetsPrefabs[zapperName].GetComponent<TargetProperties>();

        if (rank >= zapperTargetProperties.unlockLevel) {
            
            int zapperBucketStart = buckets.Count == 0 ? 0 : buckets[buckets.Count - 1].end;
            int zapperFrequency = Mathf.RoundToInt(bonusFrequency * 0.1f);
            zapperBucketStart += zapperFrequency;
            buckets.Add(new Bucket(zapperName, zapperBucketStart));
            
        }

        int toxicFrequency = Mathf.RoundToInt(bonusFrequency * 0.25f);

        // frequencyToDistribute held 1000 minus the fixed frequencies. Here it becomes the group's
        // share minus those same fixed frequencies. With a share of 50 and one fixed target at 20,
        // 50 - (1000 - 980) leaves 30 for the point-weighted targets.
        toxicRankInfo.frequencyToDistribute = toxicFrequency - (FREQUENCY_TO_DISTRIBUTE - toxicRankInfo.frequencyToDistribute);
        CreateBucketsForRankInfo(toxicRankInfo, 1.0f);

        int animalFrequency = Mathf.RoundToInt(bonusFrequency * 0.25f);

        animalRankInfo.frequencyToDistribute = animalFrequency - (FREQUENCY_TO_DISTRIBUTE - animalRankInfo.frequencyToDistribute);
        CreateBucketsForRankInfo(animalRankInfo, 1.0f);

    }

    /// <summary>
    /// Appends one bucket per target in list order, each starting at the previous end. A
    /// fixed-frequency target gets exactly its frequency, unscaled by the multiplier. Others get
    /// round(frequencyToDistribute * multiplier * points / pointsSum). With 900 remaining,
    /// multiplier 0.6 and points 3 of 9, that is 180.
    /// </summary>
    private void CreateBucketsForRankInfo(RankInfo rankInfo, float frequencyMultiplier) {

        Bucket bucket = null;

        for (int i = 0; i < rankInfo.targetsList.Count; i++) {

            GameObject target = TargetsResourceManager.Instance.targetsPrefabs[rankInfo.targetsList[i]];
            TargetProperties tp = target.GetComponent<TargetProperties>();

            int bucketStart = buckets.Count == 0 ? 0 : buckets[buckets.Count - 1].end;

            int bucketCount = 0;

            if (tp.frequency != 0) {

                bucketCount = tp.frequency;

            } else {

                int sumPoints = rankInfo.pointsSum;
                float frequency = rankInfo.frequencyToDistribute * frequencyMultiplier;

                bucketCount = Mathf.RoundToInt(frequency * tp.points / sumPoints);

            }

            bucket = new Bucket(target.name, bucketStart + bucketCount);
            buckets.Add(bucket);

        }

    }

    public string GetNextTargetName(bool onlyBonus) {

        int max = onlyBonus ? bonusTargetsLastBucketEnd : buckets[buckets.Count - 1].end;

        // The integer Random.Range excludes max, so each bucket covers the range from the previous
        // end up to, but not including, its own end. A bucket whose end equals the previous end is
        // never chosen.
        int point = Random.Range(0, max);

        foreach (Bucket bucket in buckets) {

            if (point < bucket.end) {
                return bucket.name;
            }

        }

        return null;

    }

    public TrashStormDef GetNextTrashStorm() {

        int rank = ProgressManager.Instance.rank;

        // The split is 0–64 normal, 65–84 special, 85–89 TNT, and the rest toxic. If a storm's
        // rank is not reached, the draw falls through to the next branch, and null is returned
        // when none qualifies.
        int point = Random.Range(0, 100);

        TrashStormDef trashStormDef = null;

        if (point < 65 && rank >= trashStorms[0].rank) {
            
            trashStormDef = trashStorms[0];

        } else if (point < 85 && rank >= trashStorms[2].rank) {
            
            trashStormDef = trashStorms[2];

        } else if (point < 90 && rank >= trashStorms[1].rank) {
            
            trashStormDef = trashStorms[1];

        } else if (rank >= trashStorms[3].rank) {
            
            trashStormDef = trashStorms[3];
            
        }

        return trashStormDef;

    }

    /// <summary>
    /// Collects one group's target names, the points of those sharing by points, and the pool left
    /// after fixed frequencies.
    /// </summary>
    private class RankInfo {

        public int rank;
        public int pointsSum = 0;
        public List<string> targetsList = new List<string>();
        public int frequencyToDistribute = FREQUENCY_TO_DISTRIBUTE;

    }

    /// <summary>
    /// end is the exclusive cumulative upper bound of the bucket's range.
    /// </summary>
    private class Bucket {

        public string name = "empty";
        public int end = -1;

        public Bucket(string name, int end) {
            this.name = name;
            this.end = end;
        }

    }

    private class TargetDef {

        public int id;
        public string name;
        public int frequency;

        public TargetDef(int id, string name, int frequency) {
            this.id = id;
            this.name = name;
            this.frequency = frequency;
        }

    }

}
