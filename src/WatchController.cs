/*
 * Runs a watch-style stats screen with a menu panel and one panel per tracked metric, mapped by
 * StatData.Metric in Awake. Start hides every child and then shows the active panel, which is the
 * menu at first, and GoToPanel swaps the visible panel. Each time the object becomes enabled,
 * OnEnable reads the stats map from StatsManager and writes each panel's Best, Run and Global
 * texts, formatted by metric. ShowStats and HideStats show or hide the parent and pause or resume
 * time, and HideArm fires the animator's Exit trigger.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WatchController : MonoBehaviour {

    private GameObject panelMenu;
    private GameObject activePanel;

    private Dictionary<StatData.Metric, GameObject> statsPanelsMap = new Dictionary<StatData.Metric, GameObject>(6);

    void Awake() {
        // The menu is the first active panel; GoToPanel later moves activePanel, while panelMenu
        // keeps pointing at the menu.
        activePanel = panelMenu = transform.FindChild("PanelMenu").gameObject;

        statsPanelsMap.Add(StatData.Metric.DISTANCE_COVERED, transform.FindChild("PanelDistance").gameObject);
        statsPanelsMap.Add(StatData.Metric.WASTE_DESTROYED, transform.FindChild("PanelWasteDestroyed").gameObject);
        statsPanelsMap.Add(StatData.Metric.HITS_RECEIVED, transform.FindChild("PanelHitsReceived").gameObject);
        statsPanelsMap.Add(StatData.Metric.JUMP_DISTANCE, transform.FindChild("PanelJumpDistance").gameObject);
        statsPanelsMap.Add(StatData.Metric.ROCKS_GRABBED, transform.FindChild("PanelRocksHarpooned").gameObject);
        statsPanelsMap.Add(StatData.Metric.TIME_PLAYED, transform.FindChild("PanelTimePlayed").gameObject);
    }

    void Start() {
        // Deactivates every child, including any not in the map, before showing only the active
        // panel.
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        activePanel.SetActive(true);
    }

    void OnEnable() {
        // Awake has filled statsPanelsMap before the first OnEnable. The stats map must contain
        // every mapped metric, or the dictionary lookup throws KeyNotFoundException.
        Dictionary<StatData.Metric, StatData> map = StatsManager.Instance.GetStatsMap();
        foreach (StatData.Metric stat in statsPanelsMap.Keys) {
            UpdatePanel(statsPanelsMap[stat], map[stat]);
        }
    }

    void OnDestroy() {
        activePanel = panelMenu = null;
        statsPanelsMap.Clear();
    }

    private void UpdatePanel(GameObject panel, StatData stat) {
        string best = string.Empty;
        string run = string.Empty;
        string global = string.Empty;
        // A metric not listed here leaves all three strings empty.
        switch (stat.metric) {
            case StatData.Metric.WASTE_DESTROYED:
            case StatData.Metric.ROCKS_GRABBED:
            case StatData.Metric.HITS_RECEIVED:
                best = string.Format("{0}", stat.best);
                global = string.Format("{0}", stat.global);
                run = string.Format("{0}", stat.run);
                break;
            case StatData.Metric.DISTANCE_COVERED:
            case StatData.Metric.JUMP_DISTANCE:
                // Distances get a metre suffix, e.g. 120 becomes "120m".
                best = string.Format("{0}m", stat.best);
                global = string.Format("{0}m", stat.global);
                run = string.Format("{0}m", stat.run);
                break;
            case StatData.Metric.TIME_PLAYED:
                TimeSpan t = TimeSpan.FromSeconds(stat.best);
                // Run and best times show only minutes and seconds (hours are passed but not
                // printed), e.g. 3725 s shows "02:05"; the global time keeps all its hours, "01:02:05".
                best = string.Format("{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
                t = TimeSpan.FromSeconds(stat.run);
                run = string.Format("{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
                t = TimeSpan.FromSeconds(stat.global);
                // (int)TotalHours counts whole days as hours, e.g. 90000 s shows "25:00:00".
                global = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)t.TotalHours, t.Minutes, t.Seconds);
                break;
        }
        panel.transform.FindChild("Best").GetComponent<Text>().text = best;
        panel.transform.FindChild("Global").GetComponent<Text>().text = global;
        panel.transform.FindChild("Run").GetComponent<Text>().text = run;
    }

    public void GoToPanel(GameObject panel) {
        // The current panel is hidden before the new one is shown, so only one panel is visible at
        // a time.
        activePanel.SetActive(false);
        panel.SetActive(true);
        activePanel = panel;
    }

    public void HideArm() {
        GetComponent<Animator>().SetTrigger("Exit");
    }

    public void HideStats() {
        // Deactivating the parent also disables this object in the hierarchy, so reactivating it
        // in ShowStats runs OnEnable again and refreshes the stats.
        transform.parent.gameObject.SetActive(false);
        Time.timeScale = 1f;
    }

    public void ShowStats() {
        // Pauses the game while the stats are visible; HideStats restores timeScale to 1.
        Time.timeScale = 0f;
        transform.parent.gameObject.SetActive(true);
    }

}
