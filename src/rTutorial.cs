/*
 * Holds only public references to the tutorial's screens, texts, glows, timer and pointer visuals.
 * It has no methods, so other code reads these fields, and each one stays null unless it is
 * assigned from outside.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class rTutorial : MonoBehaviour
{

    /// <summary>
    /// Welcome and ThreeSecondsToMove are GameObjects, while welcomeObject and threeSecondsToMove
    /// below are Transforms whose names differ only by case.
    /// </summary>
    public GameObject Welcome;
    public GameObject ChooseLayout;
    public GameObject ThreeSecondsToMove;
    public GameObject viewMode;

    public Transform welcomeObject;
    public Text welcomeToText;
    public Text speedChessText;
    public Transform WelcomeTextObject;

    public Transform trainerJoe;
    public Transform expectingYouObject;
    public Text expectingYouText;
    public Text tapToContinue;
    public GameObject welcomeCollider;
    public Transform chooseLayoutTitle;
    public Transform footerElement;
    public Transform layout3D;
    public Transform layout2D;
    public Text chooseLayoutText;
    public Text changeFromSettingText;
    public GameObject mode3DBtnGlow;
    public GameObject mode2DBtnGlow;
    public Transform threeSecondsToMove;
    public Text threeSecondsToMoveText;
    public Text moveTimeText;
    public Transform threeSecondsTextTranstorm;
    public Transform timerTransform;
    /// <summary>
    /// PlayerTurnTimeLeft, darkBg, bladeImage and handImage are Image components, beside Transform
    /// fields of similar names.
    /// </summary>
    public Image PlayerTurnTimeLeft;
    public Text playerGameTime;
    public Transform threeSecondsPopup;
    public Transform clockStartsPopup;
    public Text clockStartsText;
    public Text generalText;
    public Transform generalTextTransform;
    public Image darkBg;
    public Transform checkMate;
    public Transform blade;
    public Image bladeImage;
    public Transform hand;
    public Image handImage;
    public GameObject pieceGlow;
    public GameObject pieceGlow2D;
    public Transform tutorialCompletedObject;
    public Text tutorialCompletedText;
    public GameObject threeSecondsCollider;
    /// <summary>
    /// This is the only Sprite field; the glow fields above are GameObjects.
    /// </summary>
    public Sprite pieceGlowTexture;
}
