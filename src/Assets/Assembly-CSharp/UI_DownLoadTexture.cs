/*
 * Downloads an image from a URL, saves it as a PNG under persistentDataPath and reads it back into
 * a Texture2D that is handed to loadingSuccess. If the download reports an error, an earlier saved
 * copy at the same path is used. If no copy exists or decoding fails, loadingFail runs instead.
 * Callers set the two callbacks before StartDownLoad, and the first instance to wake is published
 * as instance.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;


/// <summary>
/// 下载文件存储为本地
/// </summary>
public class UI_DownLoadTexture : MonoBehaviour
{
    public Action loadingFail;
    public Action<Texture2D> loadingSuccess;

    public static UI_DownLoadTexture instance;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// 开始下载图片
    /// </summary>
    /// <param name="pathName"></param>
    /// <param name="url"></param>
    /// <param name="showTexture"></param>
    public void StartDownLoad(string pathName, string url, UITexture showTexture)
    {
        // The relative pathName becomes an absolute file path, which every later step uses as both
        // the save location and the read location.
        StartCoroutine(DownLoad(Path.Combine(Application.persistentDataPath, pathName), url, showTexture));
    }

    private void LoadingDownLoad(string savePath, UITexture showTexture)
    {
        if (File.Exists(savePath))
        {
            GetNativeFile(savePath, showTexture);
            return;
        }

        if (this.loadingFail != null)
        {
            this.loadingFail.Invoke();
        }
    }
    /// <summary>
    /// 下载图片
    /// </summary>
    /// <param name="savePath"></param>
    /// <param name="url"></param>
    /// <param name="showTexture"></param>
    /// <returns></returns>
    private IEnumerator DownLoad(string savePath, string url, UITexture showTexture)
    {
        WWW downTexture = new WWW(url);
        yield return downTexture;

        // A non-null error means the request failed, so the method tries the cached file from an
        // earlier successful download.
        if (downTexture.error != null)
        {
            LoadingDownLoad(savePath, showTexture);
            yield break;
        }
        Debug.Log(downTexture.texture.width + "*" + downTexture.texture.height);
        downTexture.texture.Apply();
        // Re-encoding to PNG means the saved file is PNG whatever format the server sent.
        byte[] bytes = downTexture.texture.EncodeToPNG();
        SaveNativeFile(savePath, bytes, showTexture);
    }



    public void SaveNativeFile(string savePath, byte[] bytes, UITexture showTexture)
    {
            // FileMode.Create overwrites an existing file, so each successful download replaces
            // the cached copy.
            FileStream files = new FileStream(savePath, FileMode.Create);
            files.Write(bytes, 0, bytes.Length);
            files.Flush();
            files.Close();
            GetNativeFile(savePath, showTexture);
    }
    /// <summary>
    /// 读取存储图片
    /// </summary>
    /// <param name="pathName"></param>
    /// <param name="myTexture"></param>
    private void GetNativeFile(string pathName, UITexture myTexture)
    {
        // pathName is already an absolute path here, and Path.Combine returns a rooted second
        // argument unchanged, so this yields the same path.
        string gamePath = Path.Combine(Application.persistentDataPath, pathName);
        byte[] bytes = ReadFile(gamePath);
        // The UITexture size only sets the texture's starting size; LoadImage resizes the texture
        // to the decoded image.
        int width = myTexture.width;
        int height = myTexture.height;

        try
        {
            Texture2D texture = new Texture2D(width, height);
            texture.LoadImage(bytes);

            Sprite mSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

            // The method returns early only when a success callback is set; with none set, or if
            // decoding throws, control falls through to loadingFail.
            if (this.loadingSuccess != null)
            {
                this.loadingSuccess.Invoke(mSprite.texture);
                return;
            }
        }
        catch
        {
        }

        if (this.loadingFail != null)
        {
            this.loadingFail.Invoke();
        }
    }
    /// <summary>
    /// 读取文件转换为Byte
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    private byte[] ReadFile(string filePath)
    {
        FileStream files = new FileStream(filePath, FileMode.Open, FileAccess.Read);
        files.Seek(0, SeekOrigin.Begin);
        // The whole file is read in a single Read call, with its length cast to int.
        byte[] bytes = new byte[files.Length];
        files.Read(bytes, 0, (int)files.Length);
        files.Close();
        return bytes;
    }
}
