/*
 * Downloads, stores and reopens Unity asset bundles for a per-type singleton, and looks assets up
 * through a JSON reference table. Awake creates the local data folder and starts reading a JSON
 * version list, from the local folder or else from StreamingAssets. VersionCheck and CheckVersion
 * compare requested assets against that list to decide what needs downloading. The download
 * coroutines save bundles under localPath and record their names in the shared bundles dictionary.
 * Reference and ReadReferenceFile later reopen a bundle from localPath by that recorded name, load
 * one asset, and unload the bundle again while keeping the loaded object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

/// <summary>
/// アセットバンドルのロードと参照の基底クラス
/// </summary>
public class AssetBundleBase<T> : MonoBehaviour
    where T : AssetBundleBase<T>
{
    /// <summary>
    /// Static fields of a generic class are separate for each closed type, so every subclass T gets
    /// its own Instance.
    /// </summary>
    [HideInInspector]
    public static T Instance = default(T);
    
    protected int version = 1;  
    /// <summary>
    /// Maps a bundle file name to the AssetBundle loaded for it. Most download paths unload the
    /// bundle straight after adding it, so later lookups use only the key and reopen the file at
    /// localPath/key.
    /// </summary>
    protected Dictionary<string, AssetBundle> bundles = new Dictionary<string,AssetBundle>();
    /// <summary>
    /// True from DownLoadAssetBundle until IEDownLoadAssetBundleStart has gone through the whole
    /// array.
    /// </summary>
    protected bool inDownload          = false;

    /// <summary>
    /// Last progress value seen from the running WWW, shared by all download coroutines. It is set
    /// to 1.0 once a download finishes.
    /// </summary>
    protected float    progress        = 0f;    
    /// <summary>
    /// Total capacity of the assets that VersionCheck found needing a download; it is reset to zero
    /// on each call.
    /// </summary>
    protected int      sumMaxBundleFileSize = 0;
    /// <summary>
    /// Index of the asset being handled in the start coroutines, so callers can show how far along
    /// the list they are.
    /// </summary>
    protected int      download_seek;
    
    protected string   thisFileName    = string.Empty; // ダウンロードしようとしているファイル名
    /// <summary>
    /// Name of the JSON version list, read from localPath first and from
    /// Application.streamingAssetsPath if no local copy exists.
    /// </summary>
    protected string   versionCheckFileName    = "appVersion"; 
    protected string   localPath       = string.Empty; // 保存パス
    /// <summary>
    /// Seconds a download may go without any change in progress before it is marked DOWNLOAD_ERROR.
    /// </summary>
    protected int      timeout         = 60; // タイムアウト時間
    
    /// <summary>
    /// Version list that CheckVersion tests against. It stays null until a version file has been
    /// read.
    /// </summary>
    protected DownLoadAsset[] checkVersionList; // ダウンロードするファイルのバージョン配列
    /// <summary>
    /// Version list read from StreamingAssets. CheckLocalFileVersion uses it to tell whether a file
    /// still matches the copy shipped with the app.
    /// </summary>
    protected DownLoadAsset[] checkVersionStrimingList; // ダウンロードするファイルのバージョン配列
    /// <summary>
    /// Number of assets that VersionCheck counted as needing a download.
    /// </summary>
    protected int      downloadCnt     = 0; // ダウンロードファイル数
    
    /// <summary>
    /// Set true only when checkVersionList was copied from the StreamingAssets list because no
    /// local version file existed.
    /// </summary>
    protected bool     isFileStrmingAssets = false; // ディバイス内にあるかどうか

    /// <summary>
    /// Entries parsed by LoadReferenceFile. It is null until the first parse and is cleared, not
    /// replaced, on later parses.
    /// </summary>
    protected List<BundleReference> referenceDataList = null; // アセットバンドル参照ファイルデータ

    /// <summary>
    /// エラーコード
    /// </summary>
    public enum ERROR_CODE
    {
        NONE,
        DOWNLOAD_ERROR
    }

    /// <summary>
    /// Shared error flag. The start coroutines reset it to NONE, and any download coroutine sets it
    /// to DOWNLOAD_ERROR, which makes the rest of the list be skipped.
    /// </summary>
    protected ERROR_CODE e_code = ERROR_CODE.NONE; // ダウンロードエラーの何か

    /// <summary>
    /// Time of the last progress change. The stall timeout measures from here.
    /// </summary>
    protected float startTime = 0;

    protected virtual void Awake()
    {
        // The first instance becomes the singleton, and any later one destroys its own GameObject.
        if (Instance == null)
        {
            Instance = this as T;
        }
        else
        {
            Destroy(gameObject);
        }
        
        // This runs for every instance, including one being destroyed, because Destroy takes
        // effect only at the end of the frame.
        Assets_awake();
    }

	// Use this for initialization
	protected virtual void Start () {
	 
	}

    protected virtual void OnDestroy()
    {
        // Clears Instance only if this object is the registered singleton, so destroying a
        // duplicate leaves the real one in place.
        if (Instance == this as T)
        {
            Instance = null;
        }

        if (this.bundles.Count > 0)
        {
            foreach (var bundle in this.bundles.Keys)
            {
                // The stored dictionary values were mostly unloaded already, so each bundle is
                // reopened from its file and then unloaded with true, which also destroys objects
                // loaded from it.
                var path = System.IO.Path.Combine(localPath, bundle);
                Debug.Log(path);


                AssetBundle ab = AssetBundle.CreateFromFile(path);
                if (ab != null)
                {
                    ab.Unload(true);
                }
            }
            
            this.bundles.Clear();
        }
    }

    /// <summary>
    /// ネットワーク状態チェック
    /// </summary>
    /// <returns></returns>
    protected bool CheckNetwork()
    {
        // Any reachability other than NotReachable, whether carrier data or local network, counts
        // as connected.
        Debug.Log( Application.internetReachability);
        // ネットワークいは接続できるか
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            return (true);
        }
        return (false);
    }

    void Assets_awake()
    {
        // All downloaded bundles, the temporary zip and the local version file live under this
        // folder.
        this.localPath = Application.persistentDataPath + "/data";
        this.bundles = new Dictionary<string, AssetBundle>();
        // File.Exists is false for a directory, so CreateDirectory runs on every start; it does
        // nothing when the folder is already there.
        if (!File.Exists(localPath))
        {
            Directory.CreateDirectory(localPath);
        }

        startTime = Time.time;

        // Starts the asynchronous version-list load. checkVersionList may still be null for a
        // frame or more after Awake returns.
        BundleVersionGet();
    }

    protected void ReleaseBundles()
    {
        if (this.bundles.Count > 0)
        {
            foreach (var bundle in this.bundles.Values)
            {
                if (bundle != null)
                {
                    // Unload(false) frees the bundle data but keeps any objects already loaded
                    // from it alive.
                    bundle.Unload(false);
                }
            }
        }
        // The dictionary is cleared even when it was already empty, so every start coroutine
        // begins with no recorded bundles.
        this.bundles.Clear();
    }

    protected void DownLoadAssetBundle(DownLoadAsset[] _downloadAsset)
    {
        inDownload = true;
        // Runs IEDownLoadAssetBundleStart as a coroutine; inDownload reports when it has finished.
        StartCoroutine(IEDownLoadAssetBundleStart(_downloadAsset));
    }


    protected IEnumerator IEDownLoadAssetBundleStart(DownLoadAsset[] _downloadAsset)
    {
        ReleaseBundles();
        download_seek = 0;
        e_code = ERROR_CODE.NONE;
        foreach (var asset in _downloadAsset)
        {
            // After the first failure, the remaining assets are skipped but download_seek still
            // advances, so it ends equal to the array length.
            if (e_code == ERROR_CODE.NONE)
            {
                // Each asset is downloaded in turn; yielding on the nested coroutine waits until
                // it finishes before the next one starts.
                yield return StartCoroutine(IEDownLoadAssetBundle(asset.urlPath, asset.fileName));
            }

            download_seek++;
        }

        inDownload = false;
    }

// DLアセットリスト

    protected IEnumerator IEDownLoadAssetBundleFromZipStart(DownLoadAsset[] _downloadAsset)
    {
        ReleaseBundles();
        download_seek = 0;
        e_code = ERROR_CODE.NONE;
        
        // For each asset, CheckVersion returning true means the existing file can be used, so it
        // is only loaded from localPath; false means the zip is downloaded and extracted.
        foreach (var assets in _downloadAsset)
        {
            if (e_code == ERROR_CODE.NONE)
            {
                if (assets != null)
                {
                    thisFileName = assets.fileName;
                    // Records which file is in progress before any early exit, so thisFileName
                    // names the asset being handled or the one that failed.
                    if (CheckVersion(assets.fileName, assets.version))
                    {
                        Debug.Log("download File Name : " + assets.fileName);

                        string tempfilePath = System.IO.Path.Combine(localPath, assets.fileName);
                        if (isFileStrmingAssets)
                        {
                            // ストリーミングにあった場合はバンドルへただ読み込むだけ
                            if (File.Exists(tempfilePath))
                            {
                                AssetBundle bundle = AssetBundle.CreateFromFile(tempfilePath);
                                // Dictionary.Add throws if the same file name was already added in
                                // this run, so names in one list must be unique.
                                bundles.Add(assets.fileName, bundle);
                                // The bundle is unloaded at once; only the dictionary key is kept,
                                // and Reference reopens the file by that name.
                                bundle.Unload(false);
                            }
                        }
                        else
                        {
                            if (File.Exists(tempfilePath))
                            {
                                AssetBundle bundle = AssetBundle.CreateFromFile(tempfilePath);
                                bundles.Add(assets.fileName, bundle);
                                bundle.Unload(false);
                            }
                            else{
                                Debug.Log("not load bundle file !?");
                            }
                        }
                    }
                    else
                    {
                        yield return StartCoroutine(IEDownLoadAssetBundleFromZip(assets));
                        // Here download_seek counts only assets that were actually downloaded, not
                        // skipped ones.
                        download_seek++;
                    }
                }
                // 例外。アセットダウンロード失敗
                if (e_code == ERROR_CODE.DOWNLOAD_ERROR)
                {
                    // When a download fails, any file left under that name is removed, so the next
                    // VersionCheck sees it as missing and counts it again.
                    string filePath = System.IO.Path.Combine(localPath, assets.fileName);
                    SaveFileDelete(filePath);
                }
            }                
        }
        // Yields one frame after the loop so callers that wait on this coroutine resume a frame
        // later.
        yield return null;
    }

    
    /// <summary>
    /// 圧縮タイプのDLとロード
    /// </summary>
    /// <param name="_assets">
    /// A <see cref="DownLoadAsset"/>
    /// </param>
    /// <returns>
    /// A <see cref="IEnumerator"/>
    /// </returns>
    protected IEnumerator IEDownLoadAssetBundleFromZip(DownLoadAsset _assets)
    {
        Debug.Log("-----Start DownLoad-----");

        // Waits one frame before starting the request.
        yield return null;
        startTime = Time.time;
        string urlPath = _assets.urlPath;
        
        Debug.Log(_assets.urlPath);

        
        using (WWW www = new WWW(urlPath))
        {
            while (!www.isDone)
            {
                // Stall detection: the timer resets whenever progress moves. For example, if
                // progress stays at 0.40 from time 10 to time 71, then 61 is more than 60 and the
                // download fails.
                if (progress == www.progress)
                {
                    if (System.Math.Abs(startTime - Time.time) > timeout)
                    {
                        Debug.Log("WWW download:" + www.error);
                        e_code = ERROR_CODE.DOWNLOAD_ERROR;
                        yield break;
                    }
                }
                else
                {
                    startTime = Time.time;
                }

                progress = www.progress;
                // Checks progress once per physics step instead of once per rendered frame.
                yield return new WaitForFixedUpdate();
            }

            progress = 1.0f;

            yield return null;

            // WWW reports most failures through error instead of throwing, so both error and a
            // zero byte count are checked before the data is used.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("WWW download:" + www.error);
                e_code = ERROR_CODE.DOWNLOAD_ERROR;
                yield break;
            }

            if (www.bytesDownloaded == 0)
            {
                Debug.Log("WWW none bytes");
                e_code = ERROR_CODE.DOWNLOAD_ERROR;
                yield break;
            }
            // The zip is always saved under this fixed name in localPath, so only one zip download
            // can run at a time.
            string tempFile = "extend.zip";
            // 保存 
            DownLoadDataSave(www.bytes, tempFile);
            // 解凍
            string openfile = System.IO.Path.Combine(localPath, tempFile);
            // Unpacks into localPath. The archive is expected to hold a file named exactly as
            // _assets.fileName, which is opened right after.
            Zip.ExtendZip(openfile, localPath);

            // The temporary zip is removed once it has been unpacked.
            SaveFileDelete(openfile);

            // バンドルにロード
            AssetBundle bundle = AssetBundle.CreateFromFile(System.IO.Path.Combine(localPath, _assets.fileName));
            // As with the local-file case, the bundle name is recorded and the bundle unloaded,
            // leaving the extracted file for later reopening.
            bundles.Add(_assets.fileName, bundle);
            bundle.Unload(false);
        }

        // 不要なアセットをメモリから開放
        Resources.UnloadUnusedAssets();

        Debug.Log("-----End DownLoad-----");
    }
    
    /// <summary>
    /// ダウンロード(キャッシュタイプ）
    /// </summary>
    /// <param name="_assets">
    /// A <see cref="DownLoadAsset"/>
    /// </param>
    /// <returns>
    /// A <see cref="IEnumerator"/>
    /// </returns>
    protected IEnumerator IEDownLoadAssetBundleCache(DownLoadAsset _assets)
    {
        Debug.Log("-----Start DownLoad-----");

        yield return null;

        // LoadFromCacheOrDownload needs Unity's cache system to be ready, so this waits frame by
        // frame until it is.
        while (!Caching.ready)
        {
            yield return null;
        }

        string urlPath = _assets.urlPath;
        startTime = Time.time;
        Debug.Log(_assets.urlPath);

        // The cache is keyed by URL and version: a cached copy with the same version is used, and
        // a different version downloads again.
        using (WWW www = WWW.LoadFromCacheOrDownload(urlPath, _assets.version))
        {
            while (!www.isDone)
            {
                if (progress == www.progress)
                {
                    if (System.Math.Abs(startTime - Time.time) > timeout)
                    {
                        Debug.Log("WWW download:" + www.error);
                        e_code = ERROR_CODE.DOWNLOAD_ERROR;
                        yield break;
                    }   
                }
                else
                {
                    startTime = Time.time;
                }

                progress = www.progress;
                yield return new WaitForFixedUpdate();
            }

            progress = 1.0f;

            yield return null;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("WWW download:" + www.error);
                e_code = ERROR_CODE.DOWNLOAD_ERROR;
                yield break;
            }

            if (www.bytesDownloaded == 0)
            {
                Debug.Log("WWW none bytes");
                e_code = ERROR_CODE.DOWNLOAD_ERROR;
                yield break;
            }

            // Unlike the zip and local-file paths, the bundle stays loaded in the dictionary here;
            // nothing is written to localPath.
            AssetBundle bundle = www.assetBundle;

            if (bundle != null)
            {
                bundles.Add(_assets.fileName, bundle);
            }
        }

        // 不要なアセットをメモリから開放
        Resources.UnloadUnusedAssets();

        Debug.Log("-----End DownLoad-----");
    }
    
    /// <summary>
    /// ダウンロード（通常）
    /// </summary>
    /// <param name="_urlPath">
    /// A <see cref="System.String"/>
    /// </param>
    /// <param name="_fileName">
    /// A <see cref="System.String"/>
    /// </param>
    /// <returns>
    /// A <see cref="IEnumerator"/>
    /// </returns>
    protected IEnumerator IEDownLoadAssetBundle(string _urlPath, string _fileName)
    {
        Debug.Log("-----Start DownLoad-----");

        // Adds a query string built from the current time fields. They are not zero-padded, so
        // hour 9 and minute 5 become "95", and the URL changes each second.
        _urlPath += "?time=" + System.DateTime.Now.Year.ToString()+System.DateTime.Now.Month.ToString()+System.DateTime.Now.Day.ToString()+System.DateTime.Now.Hour.ToString()+System.DateTime.Now.Minute.ToString()+System.DateTime.Now.Second.ToString();
        startTime=Time.time;
        Debug.Log(_urlPath);

        using (WWW www = new WWW(_urlPath))
        {
            // Asks Unity to decode this request with high thread priority.
            www.threadPriority = ThreadPriority.High;
            // Resets the shared progress so the stall check starts from zero for this file.
            progress = 0.0f;

            // ダウンロードが完了するまで待つ
            while (!www.isDone)
            {
                if (progress == www.progress)
                {
                    if (System.Math.Abs(startTime - Time.time) > timeout)
                    {
                        Debug.Log("WWW download:" + www.error);
                        e_code = ERROR_CODE.DOWNLOAD_ERROR;
                        yield break;
                    }
                }
                else
                {
                    startTime = Time.time;
                }

                progress = www.progress;
                yield return new WaitForFixedUpdate();
            }

            progress = 1.0f;

            // Waits one second after completion before checking the result.
            yield return new WaitForSeconds(1f);

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("WWW download:" + www.error);
                e_code = ERROR_CODE.DOWNLOAD_ERROR;
                yield break;
            }

            if (www.bytesDownloaded == 0)
            {
                Debug.Log("WWW none bytes");
                e_code = ERROR_CODE.DOWNLOAD_ERROR;
                yield break;
            }

            // 保存 
            DownLoadDataSave(www.bytes, _fileName);
        }
        
        yield return null;

        // 不要なアセットをメモリから開放
        Resources.UnloadUnusedAssets();

        Debug.Log("-----End DownLoad-----");
    }

    /// <summary>
    /// ダウンロードデータの保存
    /// </summary>
    /// <param name="_data"></param>
    /// <param name="_filePath"></param>
    protected void DownLoadDataSave(byte[] _data, string _filePath, string _localPath = "")
    {
        string filepath = string.Empty;
        // An empty or omitted _localPath means the default data folder is used.
        if (string.IsNullOrEmpty(_localPath))
        {
            filepath = System.IO.Path.Combine(localPath, _filePath);
        }
        else
        {
            filepath = System.IO.Path.Combine(_localPath, _filePath);
        }
        // Any existing file is deleted first so the new bytes fully replace it.
        SaveFileDelete(filepath);
        Debug.Log(filepath);
        System.IO.File.WriteAllBytes(filepath, _data);
        if (System.IO.File.Exists(filepath))
        {
            Debug.Log("OK Save");
        }
        Debug.Log("complete Save!");
    }

    /// <summary>
    /// ロード
    /// </summary>
    /// <param name="_filePath"></param>
    /// <returns></returns>
    protected FileStream LoadData(string _filePath)
    {
        if (System.IO.File.Exists(_filePath))
        {
            // The caller owns the returned stream and must dispose it. A missing file gives null
            // instead of an exception.
            return new FileStream(_filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
        }
        return null;
    }

    /// <summary>
    /// ファイルの削除
    /// </summary>
    /// <param name="_filePath"></param>
    protected void SaveFileDelete(string _filePath)
    {
        // Checking first means deleting a missing path is a silent no-op.
        if (System.IO.File.Exists(_filePath))
        {
            System.IO.File.Delete(_filePath);
        }
    }

// バージョン取得

    /// <summary>
    /// 更新チェックファイルチェック　外部から緊急で呼ばれる
    /// </summary>
    protected void BundleVersionGet() {
        // Started by name, which lets it be stopped with StopCoroutine using the same string.
        StartCoroutine("GetBundleVersionFile");
    }

    /// <summary>
    /// バンドルバージョンチェックファイル取得
    /// </summary>
    /// <returns></returns>
    protected IEnumerator GetBundleVersionFile()
    {
        // Waits one frame so Awake and Start of other objects finish before the version list is
        // read.
        yield return null;
        // Cleared first so a reload from a local file never keeps the StreamingAssets flag from an
        // earlier run.
        isFileStrmingAssets = false;
        string localVersionFile = System.IO.Path.Combine(localPath, versionCheckFileName);
        Debug.Log("localVersionFile : " + localVersionFile);        
        if (File.Exists(localVersionFile))
        {
            Debug.Log("Load FIle localVersionFile");
            // Assets in this list get URLs prefixed with "path/" and the base number from the
            // file.
            checkVersionList = ReadVersionData(File.ReadAllText(localVersionFile),"path/");
        }
        else
        {
            // 初回起動用のチェック
            // AppVersion
            string streamingVersionFile = System.IO.Path.Combine(Application.streamingAssetsPath, versionCheckFileName);
            // StreamingAssets can sit inside a compressed package on some platforms, so it is read
            // through WWW rather than with File.
            WWW www = new WWW(streamingVersionFile);
            Debug.Log("streamingVersionFile : " + streamingVersionFile);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                Debug.Log("Load File streamingVersionFile : " + www.text);
                checkVersionStrimingList = ReadVersionData(www.text,"path/");
                // The StreamingAssets list becomes the working list only when no local list was
                // loaded. It is copied into a new array, so later changes to one array do not
                // touch the other.
                if (checkVersionList == null && checkVersionStrimingList != null)
                {
                    Debug.Log("Load FIle localFile");
                    checkVersionList = new DownLoadAsset[checkVersionStrimingList.Length];
                    checkVersionStrimingList.CopyTo(checkVersionList, 0);
                    isFileStrmingAssets = true;
                }
            }
            else
            {
                Debug.Log("Not Load FIle streamingVersionFile");
            }
        }
    }
     
    /// <summary>
    /// ファイル名のチェック
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="version"></param>
    /// <returns></returns>
    protected bool CheckVersion(string fileName, int version) {
        // With no version list at all, every asset is treated as needing a download.
        if(checkVersionList == null)
        {
            return false;
        }
        // Only the first entry with a matching name counts; any later duplicates are ignored.
        var fileenum = checkVersionList.Where(p => p.fileName == fileName);
        var asset = fileenum.FirstOrDefault();

        if (asset!= null)
        {
            // A version mismatch means the asset needs a new download.
            if (!asset.version.Equals(version))
            {
                Debug.Log("asset Version : " + version);
                return false;
            }

            // assetsVersionが同じならローカルにファイルがあるかどうか
            if (!isFileStrmingAssets && CheckLocalFileVersion(asset))
            {
                if(!File.Exists( System.IO.Path.Combine(localPath, asset.fileName)))
                {
                    Debug.Log("localPath : " + localPath);
                    Debug.Log("asset.fileName : " + asset.fileName);
                    return false;
                }
            }
            
        }
        // True means no download is needed, and this also covers files that are not in the version
        // list at all.
        return true;
    }

    /// <summary>
    /// Strimingにあるバージョンと同じかどうか
    /// </summary>
    /// <param name="asset"></param>
    /// <returns></returns>
    protected bool CheckLocalFileVersion(DownLoadAsset asset)
    {
        // With no StreamingAssets list, every file is treated as differing from the shipped copy.
        if (checkVersionStrimingList == null)
        {
            return true;
        }

        var fileenum = checkVersionStrimingList.Where(p => p.fileName == asset.fileName);
        var allfile = fileenum.FirstOrDefault();
        // False only when the shipped list has the same file at the same version. For example, a
        // file at version 3 in both lists gives false.
        if ( allfile != null && allfile.version == asset.version)
        {
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// 比較
    /// </summary>
    /// <param name="assets"></param>
    /// <returns>更新必要：true</returns>
    protected bool VersionCheck(DownLoadAsset[] assets)
    {
        //バージョンチェックファイルがない
        if (checkVersionList == null)
        {
            // If the version list has not been read yet, only the local file is tried here;
            // StreamingAssets is not consulted.
            string localVersionFile = System.IO.Path.Combine(localPath, versionCheckFileName);
            Debug.Log("localVersionFile : " + localVersionFile);        
            if (File.Exists(localVersionFile))
            {
                Debug.Log("Load FIle localVersionFile");
                checkVersionList = ReadVersionData(File.ReadAllText(localVersionFile),"path/");
            }
        }

        bool flag = false;
        // バージョンチェック
        downloadCnt = 0;
        sumMaxBundleFileSize = 0;

        // Example: for three assets where two fail the check with capacities 100 and 250,
        // downloadCnt ends at 2, sumMaxBundleFileSize at 350, and the method returns true.
        foreach (var asset in assets)
        {   
            
            if (!CheckVersion(asset.fileName, asset.version))
            {
                Debug.Log("NOT version " + asset.fileName + " : " + asset.version);
                sumMaxBundleFileSize += asset.capacity;
                downloadCnt++;
            }
            else
            {
                // assetsVersionが同じならローカルにファイルがあるかどうか
                if (!isFileStrmingAssets && CheckLocalFileVersion(asset))
                {
                    if (!File.Exists( System.IO.Path.Combine(localPath, asset.fileName)))
                    {
                        Debug.Log("NOT file " + asset.fileName + " : " + asset.version);
                        sumMaxBundleFileSize += asset.capacity;
                        downloadCnt++;
                    }
                }
            }
        }

        if (downloadCnt > 0)
        {
            flag = true;
        }

        return flag;
    }

    /// <summary>
    /// バージョンチェック用ファイルの解析
    /// </summary>
    /// <param name="_str"></param>
    /// <param name="isBase">相対パスを基底からかバージョンからか</param>
    /// <returns></returns>
    protected DownLoadAsset[] ReadVersionData(string _str, string path, bool isBase = true)
    {
        // Reads the JSON as a flat stream of LitJson tokens. Each object becomes one
        // DownLoadAsset, built from the values that follow the Key, Ver and Cap names.
        JsonReader reader = new JsonReader(_str);

        string strReader = string.Empty;
        string token = string.Empty;
        DownLoadAsset asset = null;
        List<DownLoadAsset> assets = new List<DownLoadAsset>();
        int base_num = 0;

        while (reader.Read())
        {
            // Value holds the property name for name tokens and the value for value tokens, so
            // comparing it to "Key" detects the name, and the following Read gives its value.
            strReader = (reader.Value != null) ? reader.Value.ToString() : string.Empty;
            token = reader.Token.ToString();

            if (token.Equals("ObjectStart"))
            {
                asset = new DownLoadAsset();
            }

            if (token.Equals("ObjectEnd"))
            {

                // An object whose Key is "AssetBundleVer" is not an asset. Its Ver becomes the
                // base number, and if it appears more than once, the last one wins.
                if (asset.fileName == "AssetBundleVer")
                {
                    base_num = asset.version;
                    asset = null;
                }
                else
                {   
                    assets.Add(asset); 
                    asset = null;
                }
                
            }

            if (strReader.Equals("Key"))
            {
                reader.Read();
                asset.fileName = reader.Value.ToString();
            }

            if (strReader.Equals("Ver"))
            {
                reader.Read();
                // int.Parse throws on any non-numeric Ver or Cap, which stops the whole parse.
                asset.version = int.Parse(reader.Value.ToString());
            }

            if (strReader.Equals("Cap"))
            {
                reader.Read();
                asset.capacity = int.Parse(reader.Value.ToString());
            }
        }
        
        // URLs are built after the whole file is read, so the AssetBundleVer object may appear
        // anywhere in the list. Without it the base number is 0.
        for (int i = 0; i < assets.Count; i++)
        {
            var temp = assets[i];
            if (isBase)
            {
            // Example: path "path/", base number 3 and file "chara" give "path/3/chara".
            temp.urlPath = path+base_num+"/" + temp.fileName; // ベース
            }else
            {
            // Example: path "path/", asset version 5 and file "chara" give "path/5/chara".
            temp.urlPath = path+temp.version+"/" + temp.fileName; // バージョンごとになっている場合
            }
            assets[i] = temp;
        }

        DownLoadAsset[] assetsTemp = new DownLoadAsset[assets.Count];
        assets.CopyTo(assetsTemp);

        return assetsTemp;
    }

// リファレンスファイリング

    /// <summary>
    /// リファレンスファイルの読み込み
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    protected bool ReadReferenceFile(string filePath, bool loadFile = true, string bundlename = "")
    {
        // loadFile true reads the reference JSON from a file on disk. False loads a TextAsset
        // named filePath from the already recorded bundle named bundlename.
        if (loadFile)
        {
            // バンドルファイルにないとき
            if (!System.IO.File.Exists(filePath))
            {
                return false;
            }

            string fileData = System.IO.File.ReadAllText(filePath);
            LoadReferenceFile(fileData);
        }
        else
        {
            // バンドルファイル名を明示した場合
            var names = bundles.Where(p => p.Key == bundlename).Select(p => p.Key);
            // Finds the key equal to bundlename; a bundle not recorded in the dictionary fails
            // here even if its file exists.
            string path = names.FirstOrDefault();

            if (string.IsNullOrEmpty(path))
            {
                Debug.Log("not bundle 参照先バンドルなし");
                return false;
            }
            path = System.IO.Path.Combine(localPath, path);

            Debug.Log(path);
            
            AssetBundle bundle = UnityEngine.AssetBundle.CreateFromFile(path);
            // First tries a direct load by name, then falls back to scanning every object in the
            // bundle for one whose name matches exactly.
            var load = bundle.Load(filePath);
            if (load == null)
            {
            var loads = bundle.LoadAll().Where(p =>
            {
                return p.name == filePath;
            });
            load = loads.FirstOrDefault();
            }
            
            if (load == null)
            {
                bundle.Unload(false);
                Debug.Log("not reference files");
                return false;
            }

            TextAsset asset = load as TextAsset;
            LoadReferenceFile(asset.text);

            // Unload(false) keeps the text already read while freeing the bundle.
            bundle.Unload(false);
        }

        return true;
    }

    protected void LoadReferenceFile(string fileData)
    {

        // Any earlier reference entries are dropped, so only the latest file's entries remain.
        if (referenceDataList == null)
        {
            referenceDataList = new List<BundleReference>();
        }
        else
        {
            referenceDataList.Clear();
        }

        JsonReader reader = new JsonReader(fileData);

        BundleReference bundleData = null;

        while (reader.Read())
        {
            string strReader = (reader.Value != null) ? reader.Value.ToString() : string.Empty;
            string token = reader.Token.ToString();
            // Each JSON object gives one entry. Its bundle, file, filetype and reference values
            // fill the matching fields, and missing values leave the field default.
            if (token.Equals("ObjectStart"))
            {
                bundleData = new BundleReference();
            }

            if (token.Equals("ObjectEnd"))
            {
                referenceDataList.Add(bundleData);
                bundleData = null;
            }

            if (strReader.Equals("bundle"))
            {
                reader.Read();
                bundleData.bundle = reader.Value.ToString();
            }

            if (strReader.Equals("file"))
            {
                reader.Read();
                bundleData.filename = reader.Value.ToString();
            }

            if (strReader.Equals("filetype"))
            {
                reader.Read();
                bundleData.filetype = int.Parse(reader.Value.ToString());
            }

            if (strReader.Equals("reference"))
            {
                reader.Read();
                bundleData.reference = reader.Value.ToString();
            }
        }
        

    }

    /// <summary>
    /// One row of the reference table: a lookup name, the bundle file holding the asset, the
    /// asset's name inside that bundle, and a numeric file type.
    /// </summary>
    public class BundleReference
    {
        public string bundle;
        public string filename;
        public int filetype;
        public string reference;
    }


    /// <summary>
    /// 参照ファイル検索
    /// </summary>
    /// <param name="reference"></param>
    /// <returns></returns>
    protected BundleReference SearchReferenceFile(string reference)
    {
        if (referenceDataList == null)
        {
            Debug.Log("Not referenceDataList");
            return null;
        }

        // Returns the first entry whose reference matches exactly; later duplicates are never
        // returned.
        var referEnum = referenceDataList.Where(p => p.reference == reference);
        var cReference = referEnum.FirstOrDefault();
        if (cReference == null)
        {
            Debug.Log("Not reference");
            return null;
        }
        return cReference;
    }

//////////////////// リファレンスファイル
    /// <summary>
    /// Reference
    /// </summary>
    /// <param name="reference"></param>
    /// <returns></returns>
    public object Reference(string reference)
    {
        var cReference = SearchReferenceFile(reference);
        if (cReference == null)
        {
            Debug.Log("Not reference");
            return null;
        }

        // The dictionary acts as a registry of bundles known to be on disk; the stored values are
        // not used here.
        var names = bundles.Where(p => p.Key == cReference.bundle).Select(p => p.Key);
        string key = names.FirstOrDefault();
        
        if (string.IsNullOrEmpty(key))
        {
            Debug.Log("not bundle 参照先バンドルなし Reference(string reference)");
            return null;
        }

        string path = System.IO.Path.Combine(localPath, key);
        Debug.Log(path);

        AssetBundle bundle = AssetBundle.CreateFromFile(path);
        object gameobject = null;
        gameobject = bundle.Load(cReference.filename);

        if (gameobject != null)
        {
            // The bundle is unloaded with false, so the returned object stays valid after the
            // bundle data is freed.
            bundle.Unload(false);
            return gameobject;
        }

        Debug.Log("none filepath");
        gameobject = null;
        // Fallback for when the direct load by name fails: every object is loaded and the first
        // one with an exactly matching name is returned.
        var loads = bundle.LoadAll().Where(p =>
            {
                return p.name == cReference.filename;
            });

        gameobject = loads.FirstOrDefault();
        if (gameobject != null)
        {
            bundle.Unload(false);
            return gameobject;
        }
        bundle.Unload(false);
        return null;
    }
    
    /// <summary>
    /// Reference
    /// </summary>
    /// <param name="cReference"></param>
    /// <returns></returns>
    public object Reference(BundleReference cReference)
    {
        // Same lookup as the string overload, but it starts from an entry the caller already has,
        // such as one from SearchReferenceFile.
        var names = bundles.Where(p => p.Key == cReference.bundle).Select(p => p.Key);
        string key = names.FirstOrDefault();
        if (string.IsNullOrEmpty(key))
        {
            Debug.Log("not bundle 参照先バンドルなし Reference(BundleReference cReference)" + cReference.bundle);
            return null;
        }

        string path = System.IO.Path.Combine(localPath, key);
        Debug.Log(path);

        AssetBundle bundle = AssetBundle.CreateFromFile(path);
        object gameobject = null;
        if(bundle == null)
        {
            Debug.Log("bundle");
            return null;
        }
        if (cReference == null)
        {
            Debug.Log("cReference");
        }
        gameobject = bundle.Load(cReference.filename);

        if (gameobject != null)
        {
            bundle.Unload(false);
            return gameobject;
        }

        Debug.Log("none filepath");
        gameobject = null;
        var loads = bundle.LoadAll().Where(p =>
        {
            return p.name == cReference.filename;
        });

        gameobject = loads.FirstOrDefault();
        if (gameobject != null)
        {
            bundle.Unload(false);
            return gameobject;
        }
        bundle.Unload(false);
        return null;
    }

    /// <summary>
    /// リファレンスファイルの拡張子の判断
    /// </summary>
    /// <param name="fileType"></param>
    /// <param name="fileName"></param>
    /// <returns></returns>
    private string PutExtension(int fileType, string fileName)
    {
        // Returns fileName with its last extension replaced according to the type. For example, a
        // prefab "hero.png" becomes "hero.prefab", and a text "data" becomes "data.txt".
        string tex_extension = string.Empty;
        int extPosition = 0;
        switch ((FileType)fileType)
        {
            case FileType.sound:
                fileName += tex_extension;
                break;
            case FileType.atlas:
                tex_extension = ".prefab";
                // LastIndexOf finds the last dot only, so an atlas "a.b.c" becomes "a.b.prefab".
                if ((extPosition = fileName.LastIndexOf(".")) == -1)
                {
                    fileName += tex_extension;
                }
                else
                {
                    fileName = fileName.Substring(0, extPosition);
                    fileName += tex_extension;
                }
                break;
            case FileType.prefab:
                tex_extension = ".prefab";
                if ((extPosition = fileName.LastIndexOf(".")) == -1)
                {
                    fileName += tex_extension;
                }
                else
                {
                    fileName = fileName.Substring(0, extPosition);
                    fileName += tex_extension;
                }
                break;
            case FileType.text:
                tex_extension = ".txt";
                if ((extPosition = fileName.LastIndexOf(".")) == -1)
                {
                    fileName += tex_extension;
                }
                else
                {
                    fileName = fileName.Substring(0, extPosition);
                    fileName += tex_extension;
                }
                break;
            // Sound and other names come back unchanged, and so does any int outside the enum's
            // range, since it matches no case.
            case FileType.other:
                fileName += string.Empty;
                break;
        }
        return fileName;
    }

    /// <summary>
    /// The int filetype from the reference file is cast to this enum in declaration order: sound 0,
    /// prefab 1, atlas 2, text 3, other 4.
    /// </summary>
    public enum FileType
    {
        sound,
        prefab,
        atlas,
        text,
        other,
    }



    /// <summary>
    /// Reopens the bundle file and unloads it with true, which also destroys objects loaded from
    /// it. The bundle's key stays in the dictionary.
    /// </summary>
    protected bool UnLoad(BundleReference cReference)
    {
        var names = bundles.Where(p => p.Key == cReference.bundle).Select(p => p.Key);
        string key = names.FirstOrDefault();
        
        if (string.IsNullOrEmpty(key))
        {
            Debug.Log("not bundle 参照先バンドルなし UnLoad");
            return false;
        }

        string path = System.IO.Path.Combine(localPath, key);
        Debug.Log(path);

        AssetBundle bundle = AssetBundle.CreateFromFile(path);
        if (bundle == null)
        {
            return false;
        }
        bundle.Unload(true);
        return true;
    }

    // アセットバンドル
    [System.Serializable]
    public class  DownLoadAsset
    {
        /// <summary>
        /// Built by ReadVersionData as the "path/" prefix, then the base or asset version, then "/"
        /// and fileName.
        /// </summary>
        public string urlPath ;
        /// <summary>
        /// Used both as the name saved under localPath and as the bundles dictionary key.
        /// </summary>
        public string fileName ;
        /// <summary>
        /// Compared for exact equality in CheckVersion, and passed to LoadFromCacheOrDownload as
        /// the cache version.
        /// </summary>
        public int version ;
        /// <summary>
        /// Summed into sumMaxBundleFileSize by VersionCheck for each asset that needs a download.
        /// </summary>
        public int capacity ; // パッケージ等の容量
    }
}
