/*
 * Creates in-game message objects under uiRoot when the player setting allows it. Each new message
 * is placed offsetBetweenMassages below the lowest live one and set up as type 1 or type 2 from
 * this component's fields and texture lists. The massages list tracks each message until its own
 * finish event removes and destroys it. showText starts false and only KOnEnable reads the
 * setting, so KOnEnable must run before any message can appear.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIInGameMessagesManager : MonoBehaviour {

    public GameObject massagePrefab;

    public GameObject uiRoot;

    public List<Texture2D> type1Textures;
    public List<Texture2D> type2Textures;

    public float alphaTween1Duration;
    public float alphaTween2Duration;
    public float alphaTimerDuration;
    public float moveTweenDuration;
    public float moveTimerDuration;

    public Transform type1LeftTransform;
    public Transform type1CenterTransform;
    public Transform type1RightTransform;

    public Transform type2CenterTransform;

    public Color type2BeginColor;
    public Color type2MidColor;
    public Color type2EndColor;

    public List<InGameMassage> massages = new List<InGameMassage>();

    public Transform baseTransform;

    public float offsetBetweenMassages;

    private bool showText = false;

    public void KOnEnable() {
        // Only a stored value of exactly 1 turns messages on; any other value turns them off.
        if (PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.SHOW_INGAME_MESSAGES) == 1) {
            showText = true;
        }
        else {
            showText = false;
        }
    }

    public void CreateInGameMassage(int p_massageType, int p_massageParam) {
        if (!showText) {
            return;
        }

        // Starts at the base height and walks down to the lowest live message; with base 0,
        // messages at 0 and -40 and an offset of 40, the new one goes at -80.
        float yTransform = baseTransform.transform.localPosition.y;

        if (massages.Count == 0) {
            yTransform = baseTransform.transform.localPosition.y;
        }
        else {
            foreach (var massage in massages) {
                if (massage.transform.localPosition.y <= yTransform) {
                    yTransform = massage.transform.localPosition.y;
                }
            }

            yTransform -= offsetBetweenMassages;
        }

        var inGameMassage = ((GameObject)Instantiate(massagePrefab, Vector3.zero, Quaternion.identity)).GetComponent<InGameMassage>();

        if (p_massageType == 1) {
            // Type 1 takes two adjacent textures per param: param 2 uses indexes 4 and 5, so the
            // list needs 2*param+2 entries.
            inGameMassage.type1TopTexture.mainTexture = type1Textures[p_massageParam*2];
            inGameMassage.type1BottomTexture.mainTexture = type1Textures[p_massageParam*2 + 1];

            inGameMassage.leftTransform = type1LeftTransform;
            inGameMassage.centerTransform = type1CenterTransform;
            inGameMassage.rightTransform = type1RightTransform;

            inGameMassage.moveTimerDuration = moveTimerDuration;
            inGameMassage.moveTweenDuration = moveTweenDuration;
        }
        else if (p_massageType == 2) {
            inGameMassage.transform.position = type2CenterTransform.position;
            // Type 2 takes one texture per param, indexed directly.
            inGameMassage.type2Texture.mainTexture = type2Textures[p_massageParam];

            inGameMassage.beginColor = type2BeginColor;
            inGameMassage.midColor = type2MidColor;
            inGameMassage.endColor = type2EndColor;

            inGameMassage.alphaTween1Duration = alphaTween1Duration;
            inGameMassage.alphaTween2Duration = alphaTween2Duration;
        }

        // Parented first so that the local position and scale set next are relative to uiRoot; the
        // localPosition line also replaces any position set above.
        inGameMassage.transform.parent = uiRoot.transform;

        inGameMassage.transform.localPosition = new Vector3(0, yTransform, 0);

        inGameMassage.transform.localScale = Vector3.one;

        // The message raises this when its tween ends; the handler drops it from the list and
        // destroys it, which frees its height for later messages.
        inGameMassage.onTweenFinished += delegate(InGameMassage obj) {
            massages.Remove(obj);
            GameObject.Destroy(obj.gameObject);
        };

        inGameMassage.StartTween(p_massageType);

        // A type other than 1 or 2 gets no textures here but is still placed, started and tracked.
        massages.Add(inGameMassage);
    }
}
