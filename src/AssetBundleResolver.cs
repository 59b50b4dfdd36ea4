using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Crappiest injection possible yay :DDDD
/// </summary>
public class AssetBundleResolver : MonoBehaviour
{
    AssetBundleImportManager _assetBundleImportManager;
    /// <summary>
    /// Registers on every enable with no matching removal, so a resolver that is enabled again is
    /// added again and refreshed more than once.
    /// </summary>
    public void OnEnable()
    {
        _assetBundleImportManager = FindObjectOfType<AssetBundleImportManager>();
        _assetBundleImportManager.RegisterAssetBundleListener(this);
    }

    /// <summary>
    /// A renderer texture, "_Albedo" or "_Normal", that is not set is not looked up and is left
    /// as it is.
    /// </summary>
    public void RefreshTexturesFromBundle(AssetBundle bundle)
    {
        if (GetComponent<Renderer>())
        {

           Material _material = GetComponent<Renderer>().material;
            
            Texture _albedo = _material.GetTexture("_Albedo");
            Texture _normalMap = _material.GetTexture("_Normal");

            Texture _importedAlbedo = _albedo ? bundle.LoadAsset<Texture>(_albedo.name) : null;
            Texture _importedNormal = _normalMap ? bundle.LoadAsset<Texture>(_normalMap.name) : null;

            if(!_importedAlbedo && !_importedNormal)
            {
                return;
            }

            // Changes go onto the renderer's own copy that material returns, so the shared original
            // is left as it is and no further copy is made.
            Material _imported = _material;
            if (_importedAlbedo)
            {
                _imported.SetTexture("_Albedo", _importedAlbedo);
            }
            if (_importedNormal)
            {
                _imported.SetTexture("_Normal", _importedNormal);
            }

            GetComponent<Renderer>().material = _imported;
        }

        if (GetComponent<Image>())
        {
            Image _image = GetComponent<Image>();


            Sprite _originalAsset = _image.sprite;
            // An Image with no sprite has no name to look up, so it is skipped. This return also
            // ends the whole method.
            if (!_originalAsset)
            {
                return;
            }
            Debug.Log("injecting graphics from bundle " + bundle.name + " to object " + gameObject.name + " with sprite name: " + _originalAsset.name);

            // Matching is by asset name only, so the bundle's sprite must carry exactly the same
            // name as the original.
            Sprite _asset = bundle.LoadAsset<Sprite>(_originalAsset.name);
            if (_asset != null)
            {
                _image.sprite = _asset;
            }
        }
    }
}
