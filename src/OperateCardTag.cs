/*
 * Sets a tag sprite from the positions of the operating and providing players.
 */
using UnityEngine;

public class OperateCardTag : MonoBehaviour {
	public GameObject OperateTag;

	public void SetInfo(int opeUser,int proUser,int opeKind)
	{
		// If both are the same user the sprite is cleared. Positions 0–3 pick "logo_hu_" plus that
		// number; any other value leaves the sprite unchanged.
		if (proUser == opeUser)
		{
			OperateTag.GetComponent<UISprite>().spriteName = string.Empty;
			return;
		}
		switch (proUser)
		{
		case 0:
				OperateTag.GetComponent<UISprite>().spriteName = "logo_hu_0";
			break;
		case 1:
				OperateTag.GetComponent<UISprite>().spriteName = "logo_hu_1";
			break;
		case 2:
				OperateTag.GetComponent<UISprite>().spriteName = "logo_hu_2";
			break;
		case 3:
				OperateTag.GetComponent<UISprite>().spriteName = "logo_hu_3";
			break;
		default:
			break;
		}
	}
}
