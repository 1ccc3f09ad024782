using UnityEngine;

/// <summary>
/// The one message dialog of the game: an OK dialog or a yes/no confirmation on the top layer. Its
/// buttons call OkClicked, YesClicked and NoClicked, which close it and then run the callback; the
/// back key answers OK or no. A new dialog replaces one still open.
/// </summary>
public class cCommonDialog : Singleton<cCommonDialog>
{
	public delegate void CallBackDelegate();

	GameObject dialog;
	rCommonDialog dialogRefs;
	CallBackDelegate okCallBack;
	CallBackDelegate noCallBack;
	bool isConfirmation;

	public void Show(string title, string message, DialogButtonType buttonType, CallBackDelegate onOk)
	{
		Open(title, message, false);
		okCallBack = onOk;
	}

	public void ShowConfirmationDialog(string title, string message, CallBackDelegate onYes, CallBackDelegate onNo)
	{
		Open(title, message, true);
		okCallBack = onYes;
		noCallBack = onNo;
	}

	public void CloseConfirmationDialogIfOpened()
	{
		if (dialog != null && isConfirmation)
		{
			Close();
		}
	}

	public void OkClicked()
	{
		Answer(okCallBack);
	}

	public void YesClicked()
	{
		Answer(okCallBack);
	}

	public void NoClicked()
	{
		Answer(noCallBack);
	}

	void BackPressed()
	{
		Answer(isConfirmation ? noCallBack : okCallBack);
	}

	void Open(string title, string message, bool confirmation)
	{
		Close();
		isConfirmation = confirmation;
		dialog = cViewStack.Instance.CreateView("CommonDialog", BackPressed, ViewScreenType.Dialog, Layer.Top);
		dialogRefs = dialog.GetComponent<rCommonDialog>();
		dialogRefs.title.text = title;
		dialogRefs.message.text = message;
		dialogRefs.okButton.SetActive(!confirmation);
		dialogRefs.yesButton.SetActive(confirmation);
		dialogRefs.noButton.SetActive(confirmation);
	}

	void Answer(CallBackDelegate callBack)
	{
		if (dialog == null)
			return;
		Close();
		if (callBack != null)
			callBack();
	}

	void Close()
	{
		okCallBack = noCallBack = null;
		if (dialog != null)
		{
			cViewStack.Instance.PopView(dialog);
			Destroy(dialog);
			dialog = null;
		}
	}
}
