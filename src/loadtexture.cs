/*
 * Shows image data from the file 0-0.png in the data folder as this object's texture. LoadImage on
 * the whole file only supplies the width and height. The bytes after the first 52 are then loaded
 * as raw pixels in the requested format. Start uses ARGB4444, while the coroutine uses RGB24 and
 * then logs every two seconds.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class loadtexture : MonoBehaviour {
    
	// Use this for initialization
	void Start () {
        LoadTex(TextureFormat.ARGB4444); 
	}

    IEnumerator loadTexture()
    {
        LoadTex(TextureFormat.RGB24); 
        while (true)
        {
            yield return new WaitForSeconds(1);
            Debuger.LogWarning("32.");
            yield return new WaitForSeconds(1);
        }
    }

    void LoadTex(TextureFormat format)
    {
        byte[] fileData = OReadBinary(Application.dataPath, "0-0.png");  

        #region pkm convert 
        int i = 52; 
        byte[] subdata = new byte[fileData.Length - i];

        System.Buffer.BlockCopy(fileData, i, subdata, 0, fileData.Length - i); 
        Texture2D tx_temp = new Texture2D(0, 0);
        bool result = tx_temp.LoadImage(fileData);
        #endregion



        // The raw bytes must cover width × height in this format; for example, 256 × 256 in
        // ARGB4444 needs 131072 bytes.
        Texture2D tex = new Texture2D(tx_temp.width, tx_temp.height, format, false);
        Debuger.LogError("LoadTex: " + tex.format + " , " + tx_temp.width + " , " + tx_temp.height);

        tex.LoadRawTextureData(subdata);
        tex.Apply();
        Debuger.LogError("LoadImage: " + tex.format); 
        GetComponent<Renderer>().material.mainTexture = tex; 
    }

    public static byte[] OReadBinary(string path, string filename)
    { 
        //获得文件路径
        string filePath = path;
        // An empty filename means path itself names the file.
        if (filename != string.Empty)
        {
            filePath = path + "/" + filename;
        }

        //读取文件
        FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read);
        if (file != null)
        {
            BinaryReader binReader = new BinaryReader(file);
            byte[] fileData = binReader.ReadBytes((int)file.Length);
            file.Close();
            return fileData;
        }
        else
        { 
            return null;
        }


    }
}
