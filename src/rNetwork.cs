/*
 * Holds the Photon component references that cNetwork finds by tag.
 */
using UnityEngine;

public class rNetwork : MonoBehaviour {

    public cPhoton photonRef ;
	public cPhotonPlayer photonPlayerRef ;

	public PhotonView photonViewRef ;
}
