/*
 * Plays a timed dialogue among three hanging characters on the credits screen, keeps the ropes
 * between them drawn, and turns taps into navigation. Awake fetches joints, line renderers, texts
 * and panels by scene path; Start sets gravity, prepares the ropes and starts the dialogue. Each
 * Update redraws the ropes, moves along the linked list of lines once the current one's time is
 * up, and handles taps: the first tap swaps the developers panel for the thanks panel, the next
 * transitions to Loading. OpenTwitter tries the Twitter app and falls back to the web page if the
 * game was not paused within a second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CreditsController : MonoBehaviour {
    /// <summary>
    /// Who speaks a line; SILENCE clears all three texts for the line's duration.
    /// </summary>
    public enum TalkingCharacter {
        JALVIZO, TALTAVEL, HAMSTER, SILENCE
    }

    /// <summary>
    /// One node of a singly linked dialogue script: a speaker, the text to show and how long it
    /// stays before the next node is shown.
    /// </summary>
    public class TextLineDef {
        public TalkingCharacter character;
        public string text;
        /// <summary>
        /// Seconds the line stays up, counted from when it was shown and compared against Time.time
        /// in Update.
        /// </summary>
        public float time;
        /// <summary>
        /// Following line; null marks the end of the script.
        /// </summary>
        public TextLineDef nextLine;

        public TextLineDef(TalkingCharacter character, string text, float time, TextLineDef nextLine) {
            this.character = character;
            this.text = text;
            this.time = time;
            this.nextLine = nextLine;
        }
    }

    /// <summary>
    /// The whole script, built as nested constructors from the innermost node outward so each node
    /// receives its already built successor. Update applies a node only after advancing to it, so
    /// this first node's own text is never shown and it acts as a five second pause that leaves the
    /// texts as the scene set them. The final silent node lasts one second and then ends the
    /// dialogue with all texts cleared.
    /// </summary>
    private TextLineDef firstLine = new TextLineDef(TalkingCharacter.SILENCE, string.Empty, 5,
     new TextLineDef(TalkingCharacter.JALVIZO, "How the hell did we get in this situation?", 3,
      new TextLineDef(TalkingCharacter.TALTAVEL, "I don't know, probably a bug...", 3,
       new TextLineDef(TalkingCharacter.JALVIZO, "Yeah, if there's a problem hit the coder, right?", 3,
        new TextLineDef(TalkingCharacter.JALVIZO, "This is clearly a graphic issue.", 3,
         new TextLineDef(TalkingCharacter.TALTAVEL, "No, the graphics are perfect.", 3,
          new TextLineDef(TalkingCharacter.JALVIZO, "Nevermind... what about the hamster?", 3,
           new TextLineDef(TalkingCharacter.TALTAVEL, "Which hamster?", 2,
            new TextLineDef(TalkingCharacter.JALVIZO, "THAT hamster.", 3,
             new TextLineDef(TalkingCharacter.SILENCE, string.Empty, 2,
              new TextLineDef(TalkingCharacter.TALTAVEL, "This is not a hamster, it's a FROZEN hamster.", 3,
               new TextLineDef(TalkingCharacter.JALVIZO, "Now, that makes sense.", 3,
                new TextLineDef(TalkingCharacter.JALVIZO, "What about the frozen hamster, then?", 3,
                 new TextLineDef(TalkingCharacter.TALTAVEL, "I don't know.", 2,
                  new TextLineDef(TalkingCharacter.TALTAVEL, "I think it has been attached to me since the last tests i've done.", 4,
                   new TextLineDef(TalkingCharacter.JALVIZO, "Which kind of tests?", 2,
                    new TextLineDef(TalkingCharacter.TALTAVEL, "Frozen hamsters tests.", 2,
                     new TextLineDef(TalkingCharacter.SILENCE, string.Empty, 4,
                      new TextLineDef(TalkingCharacter.JALVIZO, "Maybe it's a time traveller.", 3,
                       new TextLineDef(TalkingCharacter.TALTAVEL, "Yeah, like that game, how was it called?", 3,
                        new TextLineDef(TalkingCharacter.JALVIZO, "Ray of the Monocle? Something like that.", 3,
                         new TextLineDef(TalkingCharacter.TALTAVEL, "Mmm, could be.", 2,
                          new TextLineDef(TalkingCharacter.HAMSTER, "Hi guys!", 2,
                           new TextLineDef(TalkingCharacter.SILENCE, string.Empty, 3,
                            new TextLineDef(TalkingCharacter.TALTAVEL, "Ehm, I think the frozen hamster just talked...", 3,
                             new TextLineDef(TalkingCharacter.JALVIZO, "What did he say?", 2,
                              new TextLineDef(TalkingCharacter.TALTAVEL, "He said hi.", 2,
                               new TextLineDef(TalkingCharacter.JALVIZO, "Well, don't be rude: say something!", 3,
                                new TextLineDef(TalkingCharacter.SILENCE, string.Empty, 3,
                                 new TextLineDef(TalkingCharacter.TALTAVEL, "Hi frozen hamster! (I can't believe I'm doing this)", 3,
                                  new TextLineDef(TalkingCharacter.HAMSTER, "Hi, I'd like to talk about the best dogfighting game ever made.", 4,
                                   new TextLineDef(TalkingCharacter.HAMSTER, "It's called Wings of Heroes and it's made by Nordenex Baboon.", 4,
                                    new TextLineDef(TalkingCharacter.HAMSTER, "You can download it for free from the App Store!", 3,
                                     new TextLineDef(TalkingCharacter.SILENCE, string.Empty, 3,
                                      new TextLineDef(TalkingCharacter.JALVIZO, "THAT was illuminating.", 3,
                                       new TextLineDef(TalkingCharacter.SILENCE, string.Empty, 6,
                                        new TextLineDef(TalkingCharacter.JALVIZO, "This whole situation is giving me a deja vu (and some problems with my neck).", 4,
                                         new TextLineDef(TalkingCharacter.TALTAVEL, "Not a chance, we never take inspiration from other games.", 3,
                                          new TextLineDef(TalkingCharacter.JALVIZO, "Coff coff... ahem, right.", 3,
                                           new TextLineDef(TalkingCharacter.SILENCE, string.Empty, 6,
                                            new TextLineDef(TalkingCharacter.JALVIZO, "Back to our problem: how do we get out of this?", 3,
                                             new TextLineDef(TalkingCharacter.TALTAVEL, "We have to wait for the player to return to the game, I suppose.", 4,
                                              new TextLineDef(TalkingCharacter.JALVIZO, "What if he's a psychopath that likes to watch people hang on a rope FOREVER?", 4,
                                               new TextLineDef(TalkingCharacter.TALTAVEL, "Let's hope he's not...", 2,
                                                new TextLineDef(TalkingCharacter.SILENCE, string.Empty, 6,
                                                 new TextLineDef(TalkingCharacter.JALVIZO, "Hey you.", 2,
                                                  new TextLineDef(TalkingCharacter.JALVIZO, "Yes, you with the device.", 3,
                                                   new TextLineDef(TalkingCharacter.JALVIZO, "Can you just go back to the game? There's nothing more to see here.", 4,
                                                    new TextLineDef(TalkingCharacter.JALVIZO, "This is an uncomfortable situation.", 3,
                                                     new TextLineDef(TalkingCharacter.JALVIZO, "Go back shooting some trash, will ya?", 3,
                                                      new TextLineDef(TalkingCharacter.TALTAVEL, "I'm not that uncomfortable.", 3,
                                                       new TextLineDef(TalkingCharacter.JALVIZO, "Fantastic! Let's stay here some more!", 3,
                                                        new TextLineDef(TalkingCharacter.SILENCE, string.Empty, 6,
                                                         new TextLineDef(TalkingCharacter.JALVIZO, "TOUCH THAT DAMN SCREEN!!!", 3,
                                                          new TextLineDef(TalkingCharacter.TALTAVEL, "Hey, you'll wake the hamster!", 3,
                                                           new TextLineDef(TalkingCharacter.JALVIZO, "It's a FROZEN hamster! He's supposed to be dead!", 3,
                                                            new TextLineDef(TalkingCharacter.TALTAVEL, "Forgive him little hamster, he's a little upset...", 3,
                                                             new TextLineDef(TalkingCharacter.HAMSTER, "No problem. Hey do you know Wings of Heroes?", 3,
                                                              new TextLineDef(TalkingCharacter.HAMSTER, "It's a wonderful dogfighing...", 2,
                                                               new TextLineDef(TalkingCharacter.JALVIZO, "Oh my, here we go again...", 2,
                                                                new TextLineDef(TalkingCharacter.SILENCE, string.Empty, 6,
                                                                 new TextLineDef(TalkingCharacter.JALVIZO, "I have like one thousand things to do and I'm stuck here with you.", 4,
                                                                  new TextLineDef(TalkingCharacter.TALTAVEL, "For example?", 2,
                                                                   new TextLineDef(TalkingCharacter.JALVIZO, "Do you remember your life is literally hanging by a thread?", 3,
                                                                    new TextLineDef(TalkingCharacter.JALVIZO, "My foot itches, maybe I should take off my boot...", 3,
                                                                     new TextLineDef(TalkingCharacter.TALTAVEL, "Okay, I got the message.", 2,
                                                                      new TextLineDef(TalkingCharacter.SILENCE, string.Empty, 1, null)))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))));

    /// <summary>
    /// Read from the children of the hook, Jalvizo and Taltavel respectively; their anchors give
    /// the rope end points drawn in Update.
    /// </summary>
    private DistanceJoint2D toJalvizoJoint;
    private DistanceJoint2D toTaltavelJoint;
    private DistanceJoint2D toHamsterJoint;

    /// <summary>
    /// Line renderers on those same three objects, each drawing one rope as a two point segment.
    /// </summary>
    private LineRenderer toJalvizoLine;
    private LineRenderer toTaltavelLine;
    private LineRenderer toHamsterLine;

    private Text jalvizoText;
    private Text taltavelText;
    private Text hamsterText;

    /// <summary>
    /// Credit panels under the canvas; whether devs is active decides what the next tap does in
    /// Update.
    /// </summary>
    private GameObject devs;
    private GameObject thanksTo;
    /// <summary>
    /// Node now on screen, or null once the script has run out; lineTime is the Time.time at which
    /// it was shown.
    /// </summary>
    private TextLineDef currentLine;
    private float lineTime;

    /// <summary>
    /// Set by OnApplicationPause and read by OpenTwitterInternal to tell whether the game lost
    /// focus after opening the app URL.
    /// </summary>
    private bool appLeft;

    /// <summary>
    /// GameObject.Find with a leading slash resolves a path from the scene root and does not return
    /// inactive objects, so both panels and the texts must be active when the scene loads for these
    /// lookups to succeed; Start hides the thanks panel afterwards.
    /// </summary>
    void Awake() {
        GameObject hook = GameObject.Find("/Hook");
        toJalvizoJoint = hook.GetComponentInChildren<DistanceJoint2D>();
        toJalvizoLine = hook.GetComponent<LineRenderer>();
        GameObject jalvizo = GameObject.Find("/Jalvizo");
        toTaltavelJoint = jalvizo.GetComponentInChildren<DistanceJoint2D>();
        toTaltavelLine = jalvizo.GetComponent<LineRenderer>();
        GameObject taltavel = GameObject.Find("/Taltavel");
        toHamsterJoint = taltavel.GetComponentInChildren<DistanceJoint2D>();
        toHamsterLine = taltavel.GetComponent<LineRenderer>();

        jalvizoText = GameObject.Find("/Canvas/TextJalvizo").GetComponent<Text>();
        taltavelText = GameObject.Find("/Canvas/TextTaltavel").GetComponent<Text>();
        hamsterText = GameObject.Find("/Canvas/TextHamster").GetComponent<Text>();

        devs = GameObject.Find("/Canvas/Devs");
        thanksTo = GameObject.Find("/Canvas/Thanks");
    }

    // Use this for initialization
    void Start() {
        // Physics2D.gravity is a global setting, so this value stays in effect for later scenes
        // unless something sets it again.
        Physics2D.gravity = Vector2.down * 9.81f;

        // Two vertices per rope, one at each joint end, placed on the Hud sorting layer.
        toJalvizoLine.SetVertexCount(2);
        toJalvizoLine.sortingLayerName = "Hud";
        toTaltavelLine.SetVertexCount(2);
        toTaltavelLine.sortingLayerName = "Hud";
        toHamsterLine.SetVertexCount(2);
        toHamsterLine.sortingLayerName = "Hud";

        // Starts at the silent first node; its five seconds are counted from this moment.
        currentLine = firstLine;
        lineTime = Time.time;

        devs.SetActive(true);
        thanksTo.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
        bool pressing = Input.GetMouseButton(0) || Input.GetButton(GameConstants.INPUT_BTN_JUMP);
        // True only on the frame the mouse button or jump button goes down, so holding it does not
        // repeat the action below.
        bool pressDown = Input.GetMouseButtonDown(0) || Input.GetButtonDown(GameConstants.INPUT_BTN_JUMP);
        bool pressUp = Input.GetMouseButtonUp(0) || Input.GetButtonUp(GameConstants.INPUT_BTN_JUMP);

        // Ropes are redrawn every frame, even after the dialogue ends, by converting each joint's
        // local anchor and connected anchor to world space so the segment follows both bodies.
        toJalvizoLine.SetPosition(0, toJalvizoJoint.transform.TransformPoint(toJalvizoJoint.anchor));
        toJalvizoLine.SetPosition(1, toJalvizoJoint.connectedBody.transform.TransformPoint(toJalvizoJoint.connectedAnchor));
        toTaltavelLine.SetPosition(0, toTaltavelJoint.transform.TransformPoint(toTaltavelJoint.anchor));
        toTaltavelLine.SetPosition(1, toTaltavelJoint.connectedBody.transform.TransformPoint(toTaltavelJoint.connectedAnchor));
        toHamsterLine.SetPosition(0, toHamsterJoint.transform.TransformPoint(toHamsterJoint.anchor));
        toHamsterLine.SetPosition(1, toHamsterJoint.connectedBody.transform.TransformPoint(toHamsterJoint.connectedAnchor));

        if (currentLine != null) {
            // Strictly greater, so a 3 second line shown at Time.time 10 is replaced on the first
            // frame after 13; at most one line advances per frame.
            if (Time.time - lineTime > currentLine.time) {
                currentLine = currentLine.nextLine;
                // The clock restarts only when a new line exists; after the last node currentLine
                // stays null and this whole block is skipped from then on.
                if (currentLine != null) {
                    lineTime = Time.time;
                    // One text shows the line and the other two are cleared, so a previous
                    // speaker's text never lingers.
                    switch (currentLine.character) {
                        case TalkingCharacter.JALVIZO:
                            jalvizoText.text = currentLine.text;
                            taltavelText.text = string.Empty;
                            hamsterText.text = string.Empty;
                            break;
                        case TalkingCharacter.TALTAVEL:
                            jalvizoText.text = string.Empty;
                            taltavelText.text = currentLine.text;
                            hamsterText.text = string.Empty;
                            break;
                        case TalkingCharacter.HAMSTER:
                            jalvizoText.text = string.Empty;
                            taltavelText.text = string.Empty;
                            hamsterText.text = currentLine.text;
                            break;
                        // A pause: all three texts stay empty for the line's time.
                        case TalkingCharacter.SILENCE:
                            jalvizoText.text = string.Empty;
                            taltavelText.text = string.Empty;
                            hamsterText.text = string.Empty;
                            break;
                    }
                }
            }
        }

        // First tap hides the developers panel and shows thanks; a tap while thanks is showing
        // goes to the Loading scene.
        if (pressDown) {
            // The tap is ignored whenever Util.WasJustADamned returns true for the Button type.
            if (!Util.WasJustADamned(typeof(Button))) {
                if (devs.activeInHierarchy) {
                    devs.SetActive(false);
                    thanksTo.SetActive(true);
                } else {
                    // Scene change is handed to TransitionManager by scene name.
                    TransitionManager.Instance.TransitionTo("Loading");
                }
            }
        }
    }

    /// <summary>
    /// Sets the flag on every call, whether the game is pausing or resuming, since inIsPause is not
    /// checked.
    /// </summary>
    void OnApplicationPause(bool inIsPause) {
        appLeft = true;
    }

    /// <summary>
    /// Public entry taking one string argument that runs the app-then-web attempt as a coroutine.
    /// </summary>
    public void OpenTwitter(string username) {
        StartCoroutine(OpenTwitterInternal(username));
    }

    private IEnumerator OpenTwitterInternal(string username) {
        // Cleared before opening so only a pause that happens after this point counts.
        appLeft = false;
        // Tries the Twitter app URL scheme first; if the app takes over, the game is paused and
        // appLeft becomes true.
        Application.OpenURL("twitter://user?screen_name=" + username);
        // Waits one second of scaled game time for the app to take over.
        yield return new WaitForSeconds(1.0f);
        // No pause within that second means the app URL did not take the user away, so the profile
        // is opened as a web page instead.
        if (!appLeft) {
            Application.OpenURL("http://www.twitter.com/" + username);
        }
    }
}
