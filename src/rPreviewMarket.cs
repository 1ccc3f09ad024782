/*
 * Inspector references for the preview dialog: the pieces container, board, logo, and the light
 * that flashes after the entry tween.
 */
using UnityEngine;

public class rPreviewMarket : MonoBehaviour
{
    public GameObject chessPieces;
    public GameObject chessBoard;
    public GameObject logo;
    public GameObject light;
}
