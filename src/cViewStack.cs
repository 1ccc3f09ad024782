using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the screens and keeps them in order, each with its back action and the game state it
/// belongs to. A screen that is destroyed without a PopView (the room carousel) stays in the stack,
/// so OpenPreviousScreen can build it again through cGame.LoadRespectiveGameobject.
/// </summary>
public class cViewStack : Singleton<cViewStack>
{
	public delegate void CallBackDelegate();

	class ViewEntry
	{
		public GameObject view;
		public CallBackDelegate onBack;
		public GameState state;
	}

	List<ViewEntry> stack = new List<ViewEntry>();

	public Transform lowerLayer;
	public Transform mediumLayer;
	public Transform topLayer;

	public void Awake()
	{
		lowerLayer = GameObject.Find("LowerLayer").transform;
		mediumLayer = GameObject.Find("MediumLayer").transform;
		topLayer = GameObject.Find("TopLayer").transform;
	}

	/// <summary>
	/// Loads the prefab under its layer. A persistent view (the main HUD header) has no back action
	/// and stays out of the stack; any other replaces a destroyed entry of the same state.
	/// </summary>
	public GameObject CreateView(string prefabName, CallBackDelegate onBack, ViewScreenType screenType, Layer layer, bool isPersistent = false)
	{
		GameObject view = Instantiate(Resources.Load<GameObject>(prefabName));
		view.name = prefabName;
		view.transform.SetParent(GetLayer(layer), false);

		if (!isPersistent)
		{
			GameState state = Singleton<cGame>.Instance.gameState;
			stack.RemoveAll(entry => entry.view == null && entry.state == state);
			stack.Add(new ViewEntry { view = view, onBack = onBack, state = state });
		}
		return view;
	}

	Transform GetLayer(Layer layer)
	{
		if (layer == Layer.Lower)
			return lowerLayer;
		if (layer == Layer.Medium)
			return mediumLayer;
		return topLayer;
	}

	/// <summary>
	/// Only unregisters the view; the caller destroys it, before or after.
	/// </summary>
	public void PopView(GameObject view)
	{
		stack.RemoveAll(entry => ReferenceEquals(entry.view, view));
	}

	/// <summary>
	/// Reopens the latest screen that is no longer shown, or the rooms when there is none.
	/// </summary>
	public void OpenPreviousScreen()
	{
		GameState previousState = GameState.RoomSelection;
		for (int i = stack.Count - 1; i >= 0; i--)
		{
			if (stack[i].view == null)
			{
				previousState = stack[i].state;
				break;
			}
		}
		Singleton<cGame>.Instance.LoadRespectiveGameobject(previousState);
	}

	public void PushGameState(GameState state)
	{
		stack.Add(new ViewEntry { state = state });
	}

	public void RemoveLastState()
	{
		if (stack.Count > 0)
			stack.RemoveAt(stack.Count - 1);
	}

	public void CleanStack()
	{
		stack.Clear();
	}

	/// <summary>
	/// The device's back key runs the back action of the topmost screen still shown.
	/// </summary>
	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			for (int i = stack.Count - 1; i >= 0; i--)
			{
				if (stack[i].view != null && stack[i].view.activeInHierarchy)
				{
					if (stack[i].onBack != null)
						stack[i].onBack();
					break;
				}
			}
		}
	}
}
