/*
 * Holds the inspector-assigned labels, exit button, unlock item row and arrow that the level-up
 * popup controller fills and toggles.
 */
using UnityEngine;
using CytaVan.Core;
using Zendanor.Debugging;

public class PopupLevelupView : MonoBehaviour
{
	public tk2dTextMesh lblLevel;
	public tk2dTextMesh lblCookiesAward;
	public tk2dTextMesh lblCrystalsAward;
	public tk2dTextMesh lblUnlock;
	public tk2dUIItem btnExit;
	public Transform ItemRow;
	public GameObject Arrow;
}
