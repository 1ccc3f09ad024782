/*
 * Owns the chess-set preview dialog. Open builds a fresh view, shows it and fills the board; Close
 * acts on the last view opened.
 */
using UnityEngine;
using UnityEngine.UI;

public class cPreviewMarket : Singleton<cPreviewMarket>
{
    cPreviewMarketView previewMarketView;

    public void Open(string chessSetName, bool isRandom)
    {
        previewMarketView = new cPreviewMarketView();
        previewMarketView.Open();
        previewMarketView.PopulatePreviewMarketData(chessSetName, isRandom);
    }

    public void Close()
    {
        previewMarketView.Close();
    }
}
