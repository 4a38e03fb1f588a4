/*
 * Drives one card widget. SetInfo stores the card byte and paints every assigned sprite, and hand
 * cards also respond to taps and drags. A hand card rests at local y 0 and rises to y 35 when
 * selected. During play, tapping a raised card or dragging a card above y 100 ends the turn, stops
 * the timer and sends Game_Event_OutCard_OnClick with the card value. In GS_MJ_XUAN_SAN_ZHANG
 * several cards may be raised, and a static counter lowers the oldest so at most three stay up.
 * CardGroupView reaches HideTing, UpsetSelf and ShowMask by name through BroadcastMessage.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardManager : MonoBehaviour
{
    public byte CardData;

    public GameObject Sprite;

    public GameObject Sprite1;

    public GameObject Sprite2;

    public GameObject Sprite3;

    public GameObject Sprite4;

    public GameObject TingTar;

    public bool IsHandeCard;

    private bool mask;

    public List<byte> TingCards = new List<byte>();

    /// <summary>
    /// Shared by every CardManager as the running selection counter for the three-card choice. This
    /// class never resets it.
    /// </summary>
    private static int MoveNumber = 0;

    /// <summary>
    /// The value of MoveNumber at the moment this card was last selected.
    /// </summary>
    private int SelfMoveNumber;

    private bool IsTouch;

    /// <summary>
    /// Local position at the start of a touch, restored when the drag does not end in a discard.
    /// </summary>
    private Vector3 m_sourceLocation;

    private void Start()
    {
        // A horizontal face-up card under HuCard1, HandCard1 or OutCardGroup1 switches from Sprite
        // to Sprite1.
        if ((base.gameObject.name == "OutCard_H" || base.gameObject.name == "OutCard_H(Clone)") && ((base.transform.parent.name == "HuCard1" || base.transform.parent.name == "HandCard1") || base.transform.parent.name == "OutCardGroup1"))
        {
            Sprite.SetActive(false);
            Sprite1.SetActive(true);
        }
        if (IsHandeCard && base.gameObject != null)
        {
            UIEventListener.Get(base.gameObject).onClick = TouchEvent;
        }
    }

    private void Update()
    {
        // Dragging works only on the owner's turn, while the card is unmasked and the status is
        // GS_MJ_PLAY.
        if (OperateManager.Instance == null || !OperateManager.Instance.GetIsMyTurn() || mask || GameManager.Instance.GetGameStatu() != Global.GS_MJ_PLAY)
        {
            return;
        }
        if (IsHandeCard)
        {
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && UICamera.hoveredObject == base.gameObject)
            {
                IsTouch = true;
                m_sourceLocation = base.transform.localPosition;
                MessageEvent.Instance.SendMessage("Game_Event_Show_TingList", TingCards);
            }
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved && IsTouch)
            {
                base.transform.position = UICamera.mainCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
            }
            if (Input.touchCount <= 0 || Input.GetTouch(0).phase != TouchPhase.Ended || !IsTouch)
            {
                return;
            }
            IsTouch = false;
            // Releasing below local y 100 cancels the drag; releasing at or above it discards the
            // card.
            if (base.transform.localPosition.y < 100f)
            {
                if (base.transform.localPosition != m_sourceLocation && base.transform.localPosition.y != 35f)
                {
                    base.transform.localPosition = m_sourceLocation;
                }
            }
            else
            {
                OperateManager.Instance.SetIsMyTurn(false);
                OperateManager.Instance.Set_IsAfterPeng(false);
                Timer.Instance.StopTimer();
                MessageEvent.Instance.SendMessage("Game_Event_OutCard_OnClick", CardData);
                if (base.transform.localPosition != m_sourceLocation && base.transform.localPosition.y != 35f)
                {
                    base.transform.localPosition = m_sourceLocation;
                }
            }
            // If the card ends neither at rest nor raised, every hand card and drawn card is
            // lowered.
            if (base.transform.localPosition.y != 0f && base.transform.localPosition.y != 35f)
            {
                RemoveY();
            }
        }
    }

    public void SetInfo(byte carddata, string spritename)
    {
        CardData = carddata;
        if (Sprite != null)
        {
            Sprite.GetComponent<UISprite>().spriteName = spritename;
        }
        if (Sprite1 != null)
        {
            Sprite1.GetComponent<UISprite>().spriteName = spritename;
        }
        if (Sprite2 != null)
        {
            Sprite2.GetComponent<UISprite>().spriteName = spritename;
        }
        if (Sprite3 != null)
        {
            Sprite3.GetComponent<UISprite>().spriteName = spritename;
        }
        if (Sprite4 != null)
        {
            Sprite4.GetComponent<UISprite>().spriteName = spritename;
        }
    }

    /// <summary>
    /// First tap raises a resting card; a second tap on the raised card discards it.
    /// </summary>
    private void TouchEvent(GameObject btn)
    {
        if (!OperateManager.Instance.GetIsMyTurn())
        {
            MessageEvent.Instance.SendMessage("Game_Event_Show_Tip", "等待玩家操作");
        }
        // In GS_AREADY_HU, taps pass this check only when Global.IsTrustee is set.
        if (!OperateManager.Instance.GetIsMyTurn() || mask || (!Global.IsTrustee && GameManager.Instance.GetGameStatu() == Global.GS_AREADY_HU))
        {
            return;
        }
        if (base.transform.localPosition.y == 0f)
        {
            if (GameManager.Instance.GetGameStatu() == Global.GS_MJ_XUAN_SAN_ZHANG)
            {
                MoveSelf();
                MoveNumber++;
                SelfMoveNumber = MoveNumber;
                // Example: cards picked as numbers 1, 2 and 3, then a fourth as 4. The card
                // holding 1 sees 4 - 1 = 3 and lowers itself.
                BroadCheckHuan3();
            }
            if (GameManager.Instance.GetGameStatu() == Global.GS_MJ_PLAY)
            {
                // Other raised cards are lowered before this one rises, so during play only one
                // card is up at a time.
                RemoveY();
                MoveSelf();
                MessageEvent.Instance.SendMessage("Game_Event_Show_TingList", TingCards);
            }
            if (GameManager.Instance.GetGameStatu() == Global.GS_AREADY_HU)
            {
                RemoveY();
                MoveSelf();
                MessageEvent.Instance.SendMessage("Game_Event_Show_TingList", TingCards);
            }
        }
        else if (base.transform.localPosition.y == 35f)
        {
            if (GameManager.Instance.GetGameStatu() == Global.GS_MJ_PLAY || GameManager.Instance.GetGameStatu() == Global.GS_AREADY_HU)
            {
                OperateManager.Instance.SetIsMyTurn(false);
                OperateManager.Instance.Set_IsAfterPeng(false);
                Timer.Instance.StopTimer();
                MessageEvent.Instance.SendMessage("Game_Event_OutCard_OnClick", CardData);
            }
        }
    }

    public void ShowTing()
    {
        if (!mask)
        {
            // TingTar is shown only when CardGroupManager returns a list for this card.
            TingCards = CardGroupManager.Instance.GetTingList(CardData);
            if (TingCards != null)
            {
                TingTar.SetActive(true);
            }
        }
    }

    public void HideTing()
    {
        TingCards = null;
        TingTar.SetActive(false);
    }

    public void ShowMask()
    {
        if (UIManage.Instance.IsHaveGameObject())
        {
            // Greys the card and sets mask, which blocks both taps and drags.
            base.gameObject.GetComponent<UISprite>().color = new Color(0.8f, 0.8f, 0.8f);
            Sprite.GetComponent<UISprite>().color = new Color(0.8f, 0.8f, 0.8f);
            mask = true;
        }
    }

    public void OperateMove(byte card)
    {
        if (card == CardData)
        {
            MoveSelf();
        }
        else
        {
            UpsetSelf();
        }
    }

    public void RemoveY()
    {
        // Parents are looked up by name, so this lowers every child of HandCard0 and SendCard0,
        // whichever card calls it.
        if (GameObject.Find("HandCard0") != null && GameObject.Find("HandCard0").transform.childCount > 0)
        {
            GameObject.Find("HandCard0").BroadcastMessage("UpsetSelf");
        }
        if (GameObject.Find("SendCard0") != null && GameObject.Find("SendCard0").transform.childCount > 0)
        {
            GameObject.Find("SendCard0").BroadcastMessage("UpsetSelf");
        }
    }

    private void BroadCheckHuan3()
    {
        base.transform.parent.BroadcastMessage("CheckHuan3");
    }

    private void CheckHuan3()
    {
        if (MoveNumber - SelfMoveNumber >= 3)
        {
            UpsetSelf();
        }
    }

    private void UpsetSelf()
    {
        base.gameObject.transform.localPosition = new Vector3(base.gameObject.transform.localPosition.x, 0f, base.gameObject.transform.localPosition.z);
    }

    private void MoveSelf()
    {
        base.transform.localPosition = new Vector3(base.transform.localPosition.x, 35f, base.transform.localPosition.z);
    }
}
