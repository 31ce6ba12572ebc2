/*
 * Shows an image on a sibling UITexture, either downloaded through NetworkPicCache or loaded from
 * Resources. Each load first unregisters from the cache and stops running coroutines, then sets
 * currentTexture. That setter swaps in a new material and frees the previous downloaded texture.
 * OnDestroy unregisters and releases the texture and material this helper made.
 */
using UnityEngine;
using System.Collections;

public class UITextureHelper : MonoBehaviour, NetworkPicCache.IObserver {
	private UITexture texture;
	
	public bool pixelPerfect;
	private Texture _currentTexture;
	// The material and the downloaded texture this helper made, destroyed when replaced or with it.
	private Material _material;
	private Texture2D _webTexture;
	public string defaultTexture = string.Empty;
	public string imageURL;
	public string imagePath;

	/// <summary>
	/// Every assignment creates a fresh material, including when the texture is set to null; the
	/// previous one, and a downloaded texture that is replaced, are destroyed.
	/// </summary>
	private Texture currentTexture {
		get { return _currentTexture; }
		set {
			if (_webTexture != null && _webTexture != value) {
				Destroy(_webTexture);
				_webTexture = null;
			}
			_currentTexture = value;
			if (!texture) {
				texture = GetComponent<UITexture>();
			}
			if (texture) {
				if (_material != null) Destroy(_material);
				texture.material = _material = new Material(Shader.Find("Unlit/Transparent Colored"));
				texture.material.mainTexture = _currentTexture;
				
				if (pixelPerfect) {
					texture.MakePixelPerfect();
				}
			}
		}
	}
	
	protected void Awake() {
		texture = GetComponent<UITexture>();
	
	}
	
	protected void OnDestroy () {
		if (currentTexture != null && currentTexture.name != "gui_sprite_defaultportrait") {
			Resources.UnloadAsset(currentTexture);
		}
		Reset();
		// Setting null runs the setter, which destroys any downloaded texture; the material it
		// creates is destroyed on the next line.
		currentTexture = null;
		if (_material != null) Destroy(_material);
	}
	
	public void PicAvailable(string url, byte[] jpgData) {
		// 4x4 is only a starting size; LoadImage resizes the texture to the decoded image.
		Texture2D tex = new Texture2D(4, 4);
		tex.LoadImage(jpgData);
		// Assigned before _webTexture so the setter still sees and destroys the previous download;
		// in the reverse order that texture would be dropped without being destroyed.
		currentTexture = tex;
		_webTexture = tex;
	}
	
	void Reset() {
		StopAllCoroutines();
		NetworkPicCache.Instance.RemoveObserver(this);
	}

	public void LoadImageFromWeb(string url) {
		imageURL = url;
		imagePath = null;
	
		Reset();
		if (url == null) {
			currentTexture = null;
		} else {
			NetworkPicCache.Instance.LoadImage(imageURL, this);
		}
	}

	public void LoadImageFromResources(string path) {
		imagePath = path;
		imageURL = null;
		
		Reset();
		if (path == null) {
			currentTexture = null;
		} else if (gameObject.active) {
			StartCoroutine(LoadImageInternalResources(path));
		} else {
			currentTexture = Resources.Load(path, typeof(Texture2D)) as Texture2D;
		}
	}
	
	private IEnumerator LoadImageInternalResources(string path) { 
		Texture tex = Resources.Load(path, typeof(Texture2D)) as Texture2D;
		currentTexture = tex;
		yield return tex;
	}
}
