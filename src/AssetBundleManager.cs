using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Drives the download, caching and lookup of asset bundles on top of AssetBundleBase, which holds
/// the shared state used here (version lists, bundles, reference data, progress, error code).
/// </summary>
public class AssetBundleManager : AssetBundleBase<AssetBundleManager>
{
	/// <summary>
	/// Stages of a LoadFile run; callers poll bundleProgress and read it together with isLoading to
	/// tell success from the MISS_ stages at which loading stopped.
	/// </summary>
	public enum AssetBundleProgress
	{
		NONE,
		START_LOAD,
		MISS_DOWNLOAD_LIST,
		END_DOWNLOAD_LIST,
		NOT_DOWNLOAD,
		LOAD_BUNDLE,
		END_LOAD_BUNDLE,
		MISS_BUNDLE_LOAD,
		MISS_REFERENCE_LOAD,
		END_LOAD
	}

	/// <summary>
	/// Set to true when LoadFile begins and back to false on every exit path of LoadFile.
	/// </summary>
	public bool isLoading;

	private const string baseUrl = "http://patch.example/game/web/";

	private readonly string download_list_str = "download_list_android.php";

	/// <summary>
	/// Replaced in LoadFile with a version-specific address; CheckVersion then reuses whatever
	/// value it holds at that point.
	/// </summary>
	private string appUrl = "http://patch.example/game/web/download/download_list_android.php";

	/// <summary>
	/// Passed to ReadVersionData as the location the listed bundles are fetched from.
	/// </summary>
	private string asset_path = "http://patch.example/game/web/download/AssetBundle/Android/";

	public AssetBundleManager.AssetBundleProgress bundleProgress;

	/// <summary>
	/// Exposes the base progress field, which LoadFile sets to 1 on each of its exits.
	/// </summary>
	public float Value
	{
		get
		{
			return this.progress;
		}
	}

	public int maxCnt
	{
		get;
		set;
	}

	/// <summary>
	/// Mirrors the base download counter; pair it with maxCnt to show download progress.
	/// </summary>
	public int cnt
	{
		get
		{
			return this.download_seek;
		}
	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Opens every bundle named in the cached version list straight from localPath without any
	/// network access, registers each under its file name in bundles, then loads the BundleList
	/// reference file and logs each reference.
	/// </summary>
	public IEnumerator LoadAssetOnly()
	{
		yield return null;
		base.BundleVersionGet();
        if (this.checkVersionList != null)
        {
            AssetBundleBase<AssetBundleManager>.DownLoadAsset[] assets = this.checkVersionList;
            for (int i = 0; i < assets.Length; i++)
            {
                AssetBundleBase<AssetBundleManager>.DownLoadAsset asset = assets[i];
                string bundleName = System.IO.Path.Combine(this.localPath, asset.fileName);
                Debug.Log(bundleName);
                AssetBundle bundle = AssetBundle.CreateFromFile(bundleName);
                if (bundle == null)
                {
                    Debug.Log("bundle");
                }
                this.bundles.Add(asset.fileName, bundle);
            }
            if (!base.ReadReferenceFile("BundleList", false, "BundleList"))
            {
                Debug.Log("error");
            }
            if (this.referenceDataList != null)
            {
                AssetBundleBase<AssetBundleManager>.BundleReference[] referenceDataList = this.referenceDataList.ToArray();
                for (int j = 0; j < referenceDataList.Length; j++)
                {
                    AssetBundleBase<AssetBundleManager>.BundleReference refe = referenceDataList[j];
                    Debug.Log("reference name : " + refe.reference);
                }
            }
        }
        else
        {
            Debug.Log("not file error");
            yield break;
        }
		yield break;
	}

	/// <summary>
	/// Posts the version to the list address, parses the list, downloads the bundles, saves the
	/// list as the local version file, then loads the reference file, updating bundleProgress at
	/// each stage.
	/// </summary>
	public IEnumerator LoadFile(string appVersion)
	{
		this.isLoading = true;
		this.bundleProgress = AssetBundleManager.AssetBundleProgress.START_LOAD;
		yield return null;
		WWWForm form = new WWWForm();
		form.AddField("version", appVersion);
		Debug.Log("version : " + appVersion);
		Debug.Log("old appUrl : " + this.appUrl);
		// For appVersion "1.2" the address becomes the download folder, then "1.2/", then
		// download_list_str.
		this.appUrl = "http://patch.example/game/web/download/" + appVersion + "/" + this.download_list_str;
		Debug.Log("new appUrl : " + this.appUrl);
        using (WWW wWW = new WWW(this.appUrl, form))
        {
            yield return wWW;
            if (!string.IsNullOrEmpty(wWW.error))
            {
                this.bundleProgress = AssetBundleManager.AssetBundleProgress.MISS_DOWNLOAD_LIST;
                this.progress = 1f;
                this.isLoading = false;
                yield break;
            }
            this.bundleProgress = AssetBundleManager.AssetBundleProgress.END_DOWNLOAD_LIST;
            yield return null;
            AssetBundleBase<AssetBundleManager>.DownLoadAsset[] assets = null;
            assets = base.ReadVersionData(wWW.text, this.asset_path, true);
            yield return null;
            // maxCnt takes downloadCnt in both branches, and the download coroutine below runs
            // either way; only the reported stage differs.
            if (base.VersionCheck(assets))
            {
                this.maxCnt = this.downloadCnt;
                this.bundleProgress = AssetBundleManager.AssetBundleProgress.LOAD_BUNDLE;
            }
            else
            {
                this.maxCnt = this.downloadCnt;
                this.bundleProgress = AssetBundleManager.AssetBundleProgress.NOT_DOWNLOAD;
            }
            // Cleared before downloading so the check below reflects only this run's download.
            this.e_code = AssetBundleBase<AssetBundleManager>.ERROR_CODE.NONE;
            yield return base.StartCoroutine(base.IEDownLoadAssetBundleFromZipStart(assets));
            if (this.e_code == AssetBundleBase<AssetBundleManager>.ERROR_CODE.DOWNLOAD_ERROR)
            {
                this.bundleProgress = AssetBundleManager.AssetBundleProgress.MISS_BUNDLE_LOAD;
                Debug.Log("ERROR : miss download assetbundle");
                this.progress = 1f;
                this.isLoading = false;
                yield break;
            }
            this.bundleProgress = AssetBundleManager.AssetBundleProgress.END_LOAD_BUNDLE;
            yield return null;
            // The new list is written only after the download has succeeded, so a failed run keeps
            // the previous version file in place.
            if (System.IO.File.Exists(System.IO.Path.Combine(this.localPath, base.versionCheckFileName)))
            {
                System.IO.File.Delete(System.IO.Path.Combine(this.localPath, base.versionCheckFileName));
            }
            System.IO.File.WriteAllText(System.IO.Path.Combine(this.localPath, base.versionCheckFileName), wWW.text);
            yield return null;
        }
		// Runs after the request is disposed; it depends only on the files written above.
		if (!base.ReadReferenceFile("BundleList", false, "BundleList"))
		{
			this.bundleProgress = AssetBundleManager.AssetBundleProgress.MISS_REFERENCE_LOAD;
			this.progress = 1f;
			this.isLoading = false;
			yield break;
		}
		this.progress = 1f;
		this.isLoading = false;
		this.bundleProgress = AssetBundleManager.AssetBundleProgress.END_LOAD;
		yield break;
	}

	/// <summary>
	/// Calls act once if there is no cached version list, or on the first listed asset whose file
	/// name and version fail the per-file check; if every asset passes, act is not called.
	/// </summary>
	public IEnumerator CheckVersion(Action act)
	{
		yield return null;
		if (this.checkVersionList != null)
		{
            using (WWW wWW = new WWW(this.appUrl))
            {
                yield return wWW;
                AssetBundleBase<AssetBundleManager>.DownLoadAsset[] assets = null;
                assets = base.ReadVersionData(wWW.text, this.asset_path, true);
                AssetBundleBase<AssetBundleManager>.DownLoadAsset[] array = assets;
                for (int i = 0; i < array.Length; i++)
                {
                    AssetBundleBase<AssetBundleManager>.DownLoadAsset asset = array[i];
                    if (!this.CheckVersion(asset.fileName, asset.version))
                    {
                        if (act != null)
                        {
                            act();
                        }
                        yield break;
                    }
                }
            }
		}
		else if (act != null)
		{
			act();
		}
		yield break;
	}

	/// <summary>
	/// Spaces are removed before the lookup, so "Item A" finds "ItemA"; returns null when no
	/// reference matches.
	/// </summary>
	public object GetObject(string reference)
	{
		reference = reference.Replace(" ", string.Empty);
		object result = null;
		AssetBundleBase<AssetBundleManager>.BundleReference bundleReference = base.SearchReferenceFile(reference);
		if (bundleReference != null)
		{
			result = base.Reference(bundleReference);
		}
		return result;
	}

	/// <summary>
	/// Returns default(T) when Reference yields null; a non-null object of another type makes the
	/// cast throw InvalidCastException.
	/// </summary>
	public T GetObjectWithT<T>(string reference)
	{
		Debug.Log("GetObjectWithT");
		AssetBundleBase<AssetBundleManager>.BundleReference reference2 = base.SearchReferenceFile(reference);
		object obj = base.Reference(reference2);
		if (obj == null)
		{
			return default(T);
		}
		return (T)((object)obj);
	}

	/// <summary>
	/// An unknown reference is ignored; a known one that UnLoad reports as not released is only
	/// logged.
	/// </summary>
	public void UnLoadBundle(string reference)
	{
		Debug.Log("GetObjectWithT");
		AssetBundleBase<AssetBundleManager>.BundleReference reference2 = base.SearchReferenceFile(reference);
		if (reference2 != null && !base.UnLoad(reference2))
		{
			Debug.Log("none release");
		}
	}
}
