/*
 * Fills one tile of the doll chooser: it sets the doll's face sprite, greys it when the doll is
 * inactive and swaps the blue background for orange on request.
 */
using UnityEngine;

using Zendanor.Data;
using Zendanor.Utils;

namespace Zendanor
{
public class MainGUIDollChooseItem : MonoBehaviour {

	private const string DOLL_SPRITE_MASK = "{0}_face";

	#region Variables
	private bool inactive;
	[SerializeField]
	private tk2dSprite doll;
	[SerializeField]
	private tk2dSprite bgBlue;
	[SerializeField]
	private tk2dSprite bgOrange;

	#endregion

	#region Private Methods

	/// <summary>
	/// The orange flag only turns the orange background on; a tile that is not orange keeps the
	/// blue background from its prefab.
	/// </summary>
	public void Init(int dollId, bool _inactive = false, bool orange = false) {
		SetDollSprite(dollId);

		inactive = _inactive;

		if (inactive)
			MarkInactive();
		if (orange) {
			bgBlue.gameObject.SetActive(false);
			bgOrange.gameObject.SetActive(true);
		}
	}

	private void SetDollSprite(int id)
	{
		// Ids are padded to three digits, so id 7 picks sprite "007_face".
		doll.SetSprite(string.Format(DOLL_SPRITE_MASK, id.ToString("000")));
	}

	private void MarkInactive()
	{
		doll.color = new Color(0.7f, 0.7f, 0.7f); //gray
	}
	#endregion
}
}
