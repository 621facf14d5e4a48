/*
 * Builds a two-column grid of avatar buttons, one for each shared photo sprite, and tracks which
 * one is selected. Awake creates, positions and wires the buttons and sizes the parent. OnEnable
 * resets the parent's height and reselects the saved photo id. SelectAvatar, called from each
 * button's click listener, shows the chosen button in white and dims the rest, matching on each
 * child's AvatarProperties index.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarSelectorController : MonoBehaviour {
    
    public GameObject avatarPrefab;

    private static Color DISABLED_COLOR = new Color(0.447f, 0.447f, 0.447f, 1);

    private float height;
    public int selectedAvatarIdx = -1;

    private static float LEFT_MARGIN = -65f;
    private static float TOP_MARGIN = 26f;
    private static float HORIZONTAL_DISTANCE = 130f;
    private static float VERTICAL_DISTANCE = 130f;

    void Awake() {
        float x = 0, y = 0;

        int savedAvatar = SettingsManager.Instance.photoId;
        for (int i = 0; i < SharedResourceManager.Instance.photoSprites.Length; ++i) {
            GameObject go = GameObject.Instantiate(avatarPrefab);
            go.transform.SetParent(transform, false);

            // Column comes from i % 2 and row from i / 2; e.g. i = 3 gives x = -65 + 130 = 65 and
            // y = 26 - 130 = -104.
            x = LEFT_MARGIN + i % 2 * HORIZONTAL_DISTANCE;
            y = TOP_MARGIN - i / 2 * VERTICAL_DISTANCE;
            go.GetComponent<AvatarProperties>().index = i;

            Image image = go.GetComponent<Image>();
            image.sprite = SharedResourceManager.Instance.photoSprites[i];
            if (savedAvatar != i) {
                image.color = DISABLED_COLOR;
            }
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);

            // Copy of the loop variable so each listener captures its own index and not the final
            // value of i.
            int idx = i;
            go.GetComponent<Button>().onClick.AddListener(() => SelectAvatar(idx));
        }

        // y still holds the last button's row; with 5 sprites y = 26 - 260 = -234, so height = 234
        // + 195 = 429.
        height = -y + VERTICAL_DISTANCE * 1.5f;
        RectTransform rt = transform.parent.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, height + VERTICAL_DISTANCE);
    }

    void OnEnable() {
        // Unlike Awake, which kept the parent's width and added one more row spacing, this sets
        // width to 0 and uses the bare height.
        transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, height);
        SelectAvatar(SettingsManager.Instance.photoId);
    }

    public void SelectAvatar(int selectedAvatarIdx) {
        this.selectedAvatarIdx = selectedAvatarIdx;
        // Matches on the stored index rather than child order, so an index that matches no child,
        // such as the initial -1, leaves every button dimmed.
        for (int i = 0; i < transform.childCount; ++i) {
            Transform t = transform.GetChild(i);
            int idx = t.GetComponent<AvatarProperties>().index;
            t.GetComponent<Image>().color = (selectedAvatarIdx == idx) ? Color.white : DISABLED_COLOR;
        }
    }
}
