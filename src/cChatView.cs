using UnityEngine;
using DG.Tweening;

/// <summary>
/// The chat-pack market: a snapping carousel like the room screen's, one item per pack of
/// cChat.chatDataList. The pack nearest the centre is the selected one that BuyChatPack buys.
/// </summary>
public class cChatView
{
	GameObject chatMarket;
	rChatMarket chatMarketRefs;
	bool isDragging;
	bool isMoving;
	float itemDistance;
	int itemCount;

	public int selectedChatIndex;

	public void Open()
	{
		chatMarket = Singleton<cViewStack>.Instance.CreateView("ChatMarket", Singleton<cChat>.Instance.Close, ViewScreenType.FullScreenMenu, Layer.Medium);
		chatMarketRefs = chatMarket.GetComponent<rChatMarket>();
		itemCount = Mathf.Min(chatMarketRefs.chatItems.Length, Singleton<cChat>.Instance.chatDataList.Count);
		itemDistance = 400f;
		for (int i = 0; i < chatMarketRefs.chatItems.Length; i++)
		{
			chatMarketRefs.chatItems[i].gameObject.SetActive(i < itemCount);
			chatMarketRefs.chatItems[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(i * itemDistance, 0);
		}
		selectedChatIndex = 0;
		chatMarketRefs.panel.anchoredPosition = Vector2.zero;
		ChatPackPurchased();

		chatMarketRefs.logo.localPosition = new Vector3(0, 200f, 0);
		Sequence seq = DOTween.Sequence();
		seq.Append(chatMarketRefs.logo.DOLocalMoveY(0, 0.3f).SetEase(Ease.OutBack));
		seq.Play();
	}

	/// <summary>
	/// Fills every item again, so a pack bought a moment ago shows as owned.
	/// </summary>
	public void ChatPackPurchased()
	{
		for (int i = 0; i < itemCount; i++)
		{
			mChat chat = Singleton<cChat>.Instance.chatDataList[i];
			rChatPackItem item = chatMarketRefs.chatItems[i];
			item.title.text = chat.Title;
			item.messages.text = string.Join("\n", chat.Messages);
			item.price.text = chat.Price.ToString();
			item.price.gameObject.SetActive(!chat.IsPurchased);
			item.coinsIcon.SetActive(chat.PriceType == 0);
			item.gemsIcon.SetActive(chat.PriceType == 1);
			item.buyButton.SetActive(!chat.IsPurchased);
			item.purchased.SetActive(chat.IsPurchased);
		}
	}

	/// <summary>
	/// Called each frame: the pack nearest the centre is selected, and once the drag is released
	/// the carousel eases it to the centre. While an arrow move runs, the index set by the arrow is
	/// kept until the panel is within 10 units of it.
	/// </summary>
	public void SnapScrollItems()
	{
		if (itemCount == 0)
			return;
		if (!isMoving)
		{
			int nearest = Mathf.RoundToInt(-chatMarketRefs.panel.anchoredPosition.x / itemDistance);
			selectedChatIndex = Mathf.Clamp(nearest, 0, itemCount - 1);
		}
		if (!isDragging)
		{
			float newPosX = Mathf.Lerp(chatMarketRefs.panel.anchoredPosition.x, selectedChatIndex * -itemDistance, Time.deltaTime * 6f);
			chatMarketRefs.panel.anchoredPosition = new Vector2(newPosX, chatMarketRefs.panel.anchoredPosition.y);
			isMoving = isMoving && Mathf.Abs(newPosX - selectedChatIndex * -itemDistance) > 10f;
		}
	}

	/// <summary>
	/// Callers must check the bounds first; this does not clamp the index.
	/// </summary>
	public void MoveToNextItem()
	{
		isMoving = true;
		selectedChatIndex += 1;
	}

	public void MoveToPreviousItem()
	{
		isMoving = true;
		selectedChatIndex -= 1;
	}

	public void StartDrag()
	{
		isDragging = true;
	}

	public void EndDrag()
	{
		isDragging = false;
	}

	/// <summary>
	/// The view leaves the stack before its exit tween; the owner is told once the tween is done.
	/// </summary>
	public void Close()
	{
		Singleton<cViewStack>.Instance.PopView(chatMarket);
		Sequence seq = DOTween.Sequence();
		seq.Append(chatMarketRefs.logo.DOLocalMoveX(-700f, 0.15f).SetEase(Ease.Linear))
			.AppendCallback(ExitAnimationComplete);
		seq.Play();
	}

	void ExitAnimationComplete()
	{
		Object.Destroy(chatMarket);
		Singleton<cChat>.Instance.ExitAnimationComplete();
	}
}
