/*
 * Exposes four vibration lengths through the shared singleton, each passing a fixed number to
 * Vibration.Vibrate; Open and Close do nothing.
 */
using UnityEngine;

public class cVibration : Singleton<cVibration>
{
    public cVibration()
    {

    }

    public void Open()
    {
    }

    public void Close()
    {
    }

    public void DoSmallVibration()
	{
		Vibration.Vibrate(150);
	}

	public void DoMediumVibration()
	{
		Vibration.Vibrate(400);
	}
     
    public void DoVibration()
    {
        Vibration.Vibrate(700); 
    }

    public void DoLongVibration()
    {
        Vibration.Vibrate(1000);
    }
}
