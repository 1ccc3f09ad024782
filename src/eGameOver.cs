/*
 * Button handler that ends the game through cGameOver.
 */
using UnityEngine;

public class eGameOver: MonoBehaviour
{
	public void PlayAgainClicked(){
		Singleton<cGameOver>.Instance.EndGame ();

	}
}
