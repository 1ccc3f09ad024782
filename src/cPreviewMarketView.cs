using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialog view that shows a chess set's pieces on a board and plays its enter and exit tweens.
/// </summary>
public class cPreviewMarketView
{
    rPreviewMarket previewMarketRefs;
    GameObject previewMarket;

    public void Open()
    {
        // Close is registered as the stack's close callback, so a back press goes through the same
        // path as the close button.
        previewMarket = Singleton<cViewStack>.Instance.CreateView("PreviewMarket",
            Singleton<cPreviewMarket>.Instance.Close, ViewScreenType.Dialog, Layer.Medium, false);
        previewMarketRefs = previewMarket.GetComponent<rPreviewMarket>();
        PlayInitialAnimation();
    }

    public void PlayInitialAnimation()
    {
        Sequence sequence = DOTween.Sequence();
        // The logo starts 200 above and the board 500 below, and both slide to zero over half a
        // second.
        previewMarketRefs.logo.transform.localPosition = new Vector3(0, 200, 0);
        previewMarketRefs.chessBoard.transform.localPosition = new Vector3(0, -500, 0);
        sequence.Append(previewMarketRefs.logo.transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutBack)).
            Join(previewMarketRefs.chessBoard.transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutCubic)).
            AppendCallback(ActivateLight).SetId(previewMarket).Play();
    }

    void ActivateLight()
    {
        // The coroutine runs on the preview singleton, whose coroutines Close stops.
        Singleton<cPreviewMarket>.Instance.StartCoroutine(LightCoroutine());
    }

    IEnumerator LightCoroutine()
    {
        // The light goes on, off, then on, 0.05 s apart, giving a short flicker.
        previewMarketRefs.light.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        previewMarketRefs.light.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        previewMarketRefs.light.SetActive(true);
    }

    public void PopulatePreviewMarketData(string chessSetName, bool isRandom)
    {
        // Image order must match the board list: index 0 to 15 are black's two rows and 16 to 31
        // are white's.
        Image[] pieceImages = previewMarketRefs.chessPieces.GetComponentsInChildren<Image>();

        List<sbyte> requiredBoard = GetRequiredBoard(isRandom);

        string path = "ChessSets/" + chessSetName + "/Black";
        Sprite[] blackSprites = Resources.LoadAll<Sprite>(path);

        path = "ChessSets/" + chessSetName + "/White";
        Sprite[] whiteSprites = Resources.LoadAll<Sprite>(path);

        for (int i = 0; i < pieceImages.Length; i++)
        {
            // A positive code n uses white sprite n - 1, so codes 1 to 6 map to 0 to 5.
            if (requiredBoard[i] > 0)
            {
                pieceImages[i].sprite = whiteSprites[requiredBoard[i] - 1];
            }
            else if (requiredBoard[i] < 0)
            {
                // A negative code c uses black sprite 6 + c, so -1 gives 5 and -6 gives 0, the
                // reverse of the white order.
                int spriteNo = 6 + requiredBoard[i];
                pieceImages[i].sprite = blackSprites[spriteNo];
            }
            // An empty square (code 0) keeps its old sprite but is still resized.
            pieceImages[i].SetNativeSize();
        }
    }

    /// <summary>
    /// Returns 32 piece codes, with black negative and white positive, starting at black's back
    /// rank.
    /// </summary>
    List<sbyte> GetRequiredBoard(bool isRandom)
    {
        List<sbyte> board = new List<sbyte>
        {
            //Specifying the first row for black side on the chess board
        -2, -3, -4,
        -5, -6, -4,
        -3, -2,
            //Specifying the second row for black side on the chess board
        -1, -1, -1, -1, -1, -1, -1, -1,
      
            //Specifying the seventh row for white side on the chess board
        1, 1, 1, 1, 1, 1, 1, 1,
            //Specifying the eight row for white side on the chess board
        2, 3, 4,
        5, 6, 4,
        3, 2
        };

        if (isRandom)
        {
            sbyte[] whiteBoard = Singleton<cRandomGame>.Instance.GenerateBalancedRandomGame();
            sbyte[] blackBoard = Singleton<cRandomGame>.Instance.GenerateBalancedRandomGame();
            for (int i = 0; i < board.Count; i++)
            {
                // Black takes the generated codes negated and in order; white takes them reversed
                // from index 31 down, so both back ranks mirror each other.
                if (i < blackBoard.Length) { board[i] = (sbyte)-blackBoard[i]; }
                else if (i >= 16) { board[i] = whiteBoard[board.Count - i - 1]; }
            }
        }
        return board;
    }

    public void PlayExitAnimation()
    {
        Sequence sequence = DOTween.Sequence();
        // Both slide 700 to the left in 0.3 s, and the object is destroyed only once the slide
        // ends.
        sequence.Append(previewMarketRefs.logo.transform.DOLocalMoveX(-700, 0.3f).SetEase(Ease.Linear)).
            Join(previewMarketRefs.chessBoard.transform.DOLocalMoveX(-700, 0.3f).SetEase(Ease.Linear)).
            AppendCallback(DestroyGameObject).Play();
    }

    public void Close()
    {
        // The view leaves the stack at once, while the object itself is destroyed after the exit
        // tween. An enter tween still running would start the light on the closed dialog.
        DOTween.Kill(previewMarket);
        Singleton<cPreviewMarket>.Instance.StopAllCoroutines();
        Singleton<cViewStack>.Instance.PopView(previewMarket);
        PlayExitAnimation();
    }

    public void DestroyGameObject()
    {
        Object.Destroy(previewMarket);
    }
}
