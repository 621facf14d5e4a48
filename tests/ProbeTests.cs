using System.Linq;
using Example;
using StandIn;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
	public class ProbeTests : SceneTest
	{
		private readonly ITestOutputHelper log;
		public ProbeTests(ITestOutputHelper log) { this.log = log; }

		[Fact]
		public void Probe()
		{
			Load("Game");
			for (int i = 0; i < 6; i++) ProgressManager.Instance.RankUp();
			Restart("Game");
			var t = Object.FindObjectOfType<TargetGenerator>();
			log.WriteLine("rank {0}", ProgressManager.Instance.rank);
			foreach (var g in Enumerable.Range(0, 3000).Select(i => t.GetNextTargetName(false)).GroupBy(n => n).OrderBy(g => g.Key)) log.WriteLine("{0} {1}", g.Key, g.Count());
			foreach (var kv in TargetsResourceManager.Instance.targetsPrefabs) { var tp = kv.Value.GetComponent<TargetProperties>(); log.WriteLine("{0} unlock {1} points {2} freq {3}", kv.Key, tp.unlockLevel, tp.points, tp.frequency); }
		}
	}
}
