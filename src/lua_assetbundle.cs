/*
 * Reads 123.assetbundle from the asset path into memory and opens it as a bundle, then
 * instantiates its "test" asset; a null bundle is logged and loading stops.
 */
using UnityEngine;

public class lua_assetbundle : MonoBehaviour {
    public static string m_dragon_model_path = "/";
    // Use this for initialization
    void Start () {
        byte[] bytes = Util.LoadAssetBundle(Util.GetAssetPath() + m_dragon_model_path, "123.assetbundle");
        AssetBundle bundle = AssetBundle.LoadFromMemory(bytes);
        if (bundle == null)
        {
            Debuger.LogError("asset null");
            return;
        }
        GameObject hhh = (GameObject)bundle.LoadAsset("test");
        Instantiate(hhh); 
	}
	
	// Update is called once per frame
	void Update () { 
	
	}
}
