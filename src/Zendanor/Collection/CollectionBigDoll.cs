/*
 * Fills an enlarged collection view for one doll and its pet. Materials for both images come from
 * Resources/Materials/Dolls by the doll's and the pet's prefab names, and the labels come from
 * their names. When exactly one of the two is purchased, the other's image, header and frame are
 * hidden and the purchased one moves to the horizontal center. If both or neither are purchased,
 * both stay where they are.
 */
using Zendanor.Constants;
using UnityEngine;
using CytaVan.Core;
using CytaVan;
using Zendanor.Data.Proxy;

namespace Zendanor.Collection{
public class CollectionBigDoll : MonoBehaviour
{
    private GUICollectionView collectionView;
    private int pageNum;
    private GUICollectionView _view;
    
    public tk2dTextMesh LblDollName;
    public tk2dTextMesh LblHeaderText;
    public tk2dTextMesh LblPetName;
    public GameObject DollImg;
    public GameObject DollFrame;
    public GameObject DollHeader;
    public GameObject PetImg;
    public GameObject PetFrame;
    public GameObject PetHeader;

    private int premItemCount = 6;
    private int mainItemCount = 8;
    
    #region DOLLS
    public void SetDollInfo (GUICollectItem _guiCollectItem)
    {
        Material mtlToAssign = Resources.Load("Materials/Dolls/" + _guiCollectItem.DollWeek.prefabName, typeof(Material)) as Material;
        DollImg.renderer.material = mtlToAssign;
        
        Material mtlPet = Resources.Load("Materials/Dolls/" + _guiCollectItem.DollWeek.pet.prefabName, typeof(Material)) as Material;   
        PetImg.renderer.material = mtlPet;
        
        LblDollName.text = _guiCollectItem.DollWeek.name;
        LblHeaderText.text = _guiCollectItem.DollWeek.name;
        LblPetName.text = _guiCollectItem.DollWeek.pet.name;
        
        RestoreParts();
        
        #region hide pet
        // Doll purchased but pet not: the pet parts hide and the doll parts center.
        if (_guiCollectItem.GetDollState() == DollPetStateInCollection.PURCHASE && _guiCollectItem.GetPetState() != DollPetStateInCollection.PURCHASE)
        {
            PetImg.SetActive(false);
            PetHeader.SetActive(false);
            PetFrame.SetActive(false);
            
            SetToCenter(DollImg);
            SetToCenter(DollHeader);
            SetToCenter(DollFrame);
        } 
        #endregion 
        #region hide doll
        // Pet purchased but doll not: the doll parts hide and the pet parts center.
        if (_guiCollectItem.GetDollState() != DollPetStateInCollection.PURCHASE && _guiCollectItem.GetPetState() == DollPetStateInCollection.PURCHASE)
        {
            DollImg.SetActive(false);
            DollHeader.SetActive(false);
            DollFrame.SetActive(false);
             
            SetToCenter(PetImg);
            SetToCenter(PetHeader);
            SetToCenter(PetFrame);
        }
        #endregion
    }
    
    /// <summary>
    /// Sets only the local x to 0, keeping height and depth.
    /// </summary>
    private void SetToCenter (GameObject currentItem)
    {
        Vector3 pos = currentItem.transform.localPosition;
        pos.x = 0f;
        currentItem.transform.localPosition = pos;
    }
    
    private Vector3[] _startPositions;
    
    /// <summary>
    /// Shows all doll and pet parts again at their first known local positions.
    /// </summary>
    private void RestoreParts ()
    {
        GameObject[] parts = { DollImg, DollHeader, DollFrame, PetImg, PetHeader, PetFrame };
        if (_startPositions == null)
        {
            _startPositions = new Vector3[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                _startPositions[i] = parts[i].transform.localPosition;
        }
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i].SetActive(true);
            parts[i].transform.localPosition = _startPositions[i];
        }
    }
    #endregion

    #region Button clicks
    public void BtnClose()
    {
        // Closing just deactivates this object.
        gameObject.SetActive(false);
    }
    #endregion
    
    void Awake()
    {
		// Both images draw at sorting order 3 from the start.
		DollImg.renderer.sortingOrder = 3;
		PetImg.renderer.sortingOrder = 3;
    }
}
}
