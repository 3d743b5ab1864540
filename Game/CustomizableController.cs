using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
using DG.Tweening;
using UnityEngine.Serialization;

/// <summary>
/// Swaps the character's avatar, skin and hair materials, hair mesh and head attachment.
/// </summary>
public class CustomizableController : MonoBehaviour
{
    public List<Transform> Avatars;

    
    public customizableMat[] materials;

    public SkinnedMeshRenderer eyebrowsSMR;
    public MeshRenderer hairMR;
    public Mesh[] hairTypes;

    public MeshFilter headAttachMF;
    public Mesh[] headAttachs;

    public bool isRandomized;

    private Renderer _skinSMR;

    private int _currentSkinMatIndex;
    private int _currentHairMatIndex;
    private int _currentHairTypeIndex;
    private int _currentVariantIndex;
    private int _currentHeadAttachIndex;

    private Transform _currentAvatar;
    private int _currentAvatarIndex;

    private MeshFilter _hairMF;

    private void Awake()
    {
        // The first active child that has a SkinnedMeshRenderer becomes the current avatar.
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform currentTr = transform.GetChild(i);
            SkinnedMeshRenderer smr = currentTr.GetComponent<SkinnedMeshRenderer>();
            if (currentTr.gameObject.activeSelf && smr != null)
            {
                _currentAvatar = currentTr;
                break;
            }
        }

        _currentAvatarIndex = Avatars.IndexOf(_currentAvatar);
        // If that avatar is not in the list it is added, so the current index is always valid.
        if (_currentAvatarIndex < 0) {
            _currentAvatarIndex = Avatars.Count;
            Avatars.Add(_currentAvatar);
        }

        _skinSMR = _currentAvatar.GetComponent<Renderer>();
        _hairMF = hairMR.GetComponent<MeshFilter>();
    }

    private void OnEnable()
    {
        if(isRandomized) RandomizeCharacter();

    }

    /// <summary>
    /// Hair is randomised before the avatar, whose swap applies the skin material with the old
    /// variant; the variant is set last and reapplies the skin.
    /// </summary>
    public void RandomizeCharacter()
    {
        _currentHairMatIndex = Random.Range(0, materials.Length);
        _currentHairTypeIndex = Random.Range(0, hairTypes.Length);
        _currentAvatarIndex = Random.Range(0, Avatars.Count);
            
        SwitchHairMat(true);
        SwitchHairType(true);
        SwitchAvatar(true);
        
        // Variant counts come from the first material only, so every material needs at least that
        // many variants.
        _currentVariantIndex = Random.Range(0, materials[0].variants.Length);
        SwitchVariant(true);
    }

    public void SwitchSkinMat(bool left)
    {
        _currentSkinMatIndex = Helper.SwitchIndex(left, _currentSkinMatIndex, materials.Length);
            
        // Both skin and hair materials share one variant index.
        _skinSMR.material = materials[_currentSkinMatIndex].variants[_currentVariantIndex];
    }
        
    public void SwitchHairMat(bool left)
    {
        _currentHairMatIndex = Helper.SwitchIndex(left, _currentHairMatIndex, materials.Length);
            
        eyebrowsSMR.material = hairMR.material = materials[_currentHairMatIndex].variants[_currentVariantIndex];
    }
        
    public void SwitchHairType(bool left)
    {
        _currentHairTypeIndex = Helper.SwitchIndex(left, _currentHairTypeIndex, hairTypes.Length);
            
        _hairMF.mesh = hairTypes[_currentHairTypeIndex];
    }
        
    public void SwitchHeadAttach(bool left)
    {
        _currentHeadAttachIndex = Helper.SwitchIndex(left, _currentHeadAttachIndex, headAttachs.Length);
            
        headAttachMF.mesh = headAttachs[_currentHeadAttachIndex];
    }

    public void SwitchVariant(bool left)
    {
        _currentVariantIndex = Helper.SwitchIndex(left, _currentVariantIndex, materials[0].variants.Length);
        
        _skinSMR.material = materials[_currentSkinMatIndex].variants[_currentVariantIndex];
    }

    public void SwitchAvatar(bool left)
    {
        _currentAvatarIndex = Helper.SwitchIndex(left, _currentAvatarIndex, Avatars.Count);
        SwitchAvatar(_currentAvatarIndex);
    }
    /// <summary>
    /// Hides the old avatar and shows the new one, keeping the current skin material and variant.
    /// </summary>
    public void SwitchAvatar(int avatar)
    {
        _currentAvatar.gameObject.SetActive(false);
        
        Transform newAvatar = Avatars[avatar];
        _skinSMR = newAvatar.GetComponent<Renderer>();
        
        _skinSMR.material = materials[_currentSkinMatIndex].variants[_currentVariantIndex];
        
        newAvatar.gameObject.SetActive(true);
        _currentAvatar = newAvatar;
        _currentAvatarIndex = avatar;
    }

}
