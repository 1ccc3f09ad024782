/*
 * Dresses the board for the room chosen in cRoomSelection. On Awake it instantiates a Resources
 * prefab named by the room's city plus "Texture", and uses the room ID as a single index into the
 * wall and corner sprite arrays and both colour arrays. Close destroys the instantiated prefab.
 */
using UnityEngine;

public class cChessBoardView : MonoBehaviour
{
    public SpriteRenderer[] chessBoardWalls;
    public SpriteRenderer[] chessBoardCorners;

    public Sprite[] chessBoardWallSprites;
    public Sprite[] chessBoardCornerSprites;
    public SpriteRenderer fullScreenGlowLeft;
    public SpriteRenderer fullScreenGlowRight;
    public Color[] fullScreenGlowColors;
    public Color[] fullScreenColors;
    GameObject roomTexture;
    void Awake()
    {
        int selectedRoomID = Singleton<cRoomSelection>.Instance.GetSelectedRoom().ID;
        string selectedRoomCity = Singleton<cRoomSelection>.Instance.GetSelectedRoom().City;
        // The as cast leaves roomTexture null if the loaded asset is not a GameObject.
        roomTexture = Instantiate(Resources.Load(selectedRoomCity + "Texture")) as GameObject;
        // Each of the four arrays indexed by ID needs more than ID entries; room ID 3 reads
        // element 3 of each.
        SetChessboardWalls(selectedRoomID);
        SetChessboardCorners(selectedRoomID);
        fullScreenGlowLeft.color = fullScreenGlowColors[selectedRoomID];
        fullScreenGlowRight.color = fullScreenGlowColors[selectedRoomID];
        Camera.main.backgroundColor = fullScreenColors[selectedRoomID];
    }

    public void Close()
    {
        Destroy(roomTexture);
    }

    void SetChessboardWalls(int wallID)
    {
        for (int i = 0; i < chessBoardWalls.Length; i++)
        {
            chessBoardWalls[i].sprite = chessBoardWallSprites[wallID];
        }
    }

    void SetChessboardCorners(int cornerID)
    {
        for (int i = 0; i < chessBoardCorners.Length; i++)
        {
            chessBoardCorners[i].sprite = chessBoardCornerSprites[cornerID];
        }
    }
}
