/*
 * On Android, makes sure the app's expansion file exists in the shared obb folder, downloading it
 * when missing and showing progress on this object's TextMesh. A stored "Obb" flag separates the
 * run that placed the file, which asks for a restart, from later runs. On a later run it copies
 * the listed AR data files from streaming assets into persistent storage. It then sets
 * scenesLoaded on the Logo_JS of the object named TheFlash so the splash can go on to its scene.
 * Any request error is shown in the TextMesh and ends the coroutine there.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using ArabicSupport;

public class LoadFromOBB : MonoBehaviour
{
	/// <summary>
	/// Together with bundleID this forms the file name
	/// main.&lt;bundleID&gt;.&lt;packageName&gt;.obb, and packageName alone also names the folder
	/// under sdcard/Android/obb.
	/// </summary>
	public string packageName;
	public string bundleID;
	/// <summary>
	/// Where the expansion file is downloaded from; the file name is appended to it.
	/// </summary>
	public string downloadURL = "http://192.168.1.5/OBROLIX_Assets/";
	public string ftpHost;
	public string ftpUsername;
	public string ftpPW;

    IEnumerator Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Init is called before any read or write of "Obb"; on first run the key is created as
            // 0.
            SPlayerPrefs.Init();
            if (!SPlayerPrefs.HasKey("Obb")) SPlayerPrefs.SetInt("Obb", 0);

            string directoryPath = "sdcard/Android/obb/" + packageName;
            if (!Directory.Exists(directoryPath))
                Directory.CreateDirectory(directoryPath);
            // With bundleID "1" and packageName "com.example.app" the file is
            // main.1.com.example.app.obb, fetched from downloadURL followed by that name.
            string obbFileName = "main." + bundleID + "." + packageName + ".obb";
            string onlineURL = downloadURL + obbFileName;

            // Every branch below writes status to this TextMesh, so the object needs one.
            TextMesh progress = GetComponent(typeof(TextMesh)) as TextMesh;
            if (!File.Exists(directoryPath + "/" + obbFileName))
            {
                // Reset so the flag cannot stay at 1 while the file is absent.
                SPlayerPrefs.SetInt("Obb", 0);
                WWW download = new WWW(onlineURL);
                while (!download.isDone)
                {
                    // Progress 0..1 becomes a rounded percent string, e.g. 0.437 gives "44"; from
                    // 0.995 it rounds to "100", and a second message replaces the percentage until
                    // isDone.
                    string prog = Mathf.RoundToInt(download.progress * 100) + string.Empty;
                    if (prog == "100") progress.text = ArabicFixer.Fix("جاري معاينة الملفات المحملة (من فضلك لا تقم بإغلاق التطبيقة)", false, false);
                    else progress.text = "%" + prog + "... " + ArabicFixer.Fix("جاري تحميل الملفات", false, false);

                    yield return new WaitForFixedUpdate();
                }
                
                if (download.error != null)
                {
                    progress.text = download.error;
                    yield break;
                }
                
                // The whole file is held in memory as download.bytes and written in one call.
                File.WriteAllBytes(directoryPath + "/" + obbFileName, download.bytes);
                progress.text = ArabicFixer.Fix("انتهت عملية التحميل، من فضلك قم بإعادة تشغيل التطبيقة.", false, false);
                
                // Set to 1 so the next launch, finding the file present, goes straight to the copy
                // step.
                SPlayerPrefs.SetInt("Obb", 1);
            }
            else if (SPlayerPrefs.GetInt("Obb") == 0)
            {
                // Reached when the file exists but the flag is 0, as on a first launch with the
                // file already in place; the restart prompt shows once and the flag becomes 1.
                progress.text = ArabicFixer.Fix("انتهت عملية شحن الملفات المحملة، من فضلك قم بإعادة تشغيل التطبيقة.", false, false);
                SPlayerPrefs.SetInt("Obb", 1);
            }
            else
            {
                // Each path is read through WWW because on Android streaming assets sit inside the
                // package and File cannot open them.
                string[] arPaths = new string[]
				{
                    "QCAR/Animals_AR.dat",
                    "QCAR/Animals_AR.xml",

                    "QCAR/Chimie.dat",
                    "QCAR/Chimie.xml",

                    "QCAR/unity.txt"
                };
                // Files already in persistent storage are skipped, so each is copied once unless
                // deleted.
                for (int i = 0; i < arPaths.Length; i++)
                    if (!File.Exists(Application.persistentDataPath + "/" + arPaths[i]))
                    {
                        string path = Application.persistentDataPath + "/" + arPaths[i];
                        WWW www = new WWW(Application.streamingAssetsPath + "/" + arPaths[i]);
                        yield return www;
                        if (www.error != null)
                        {
                            progress.text = www.error;
                            yield break;
                        }
                        // WriteAllBytes does not create folders, so the QCAR folder is made before
                        // the first copy.
                        if (!Directory.Exists(Path.GetDirectoryName(path)))
                            Directory.CreateDirectory(Path.GetDirectoryName(path));
                        File.WriteAllBytes(path, www.bytes);
                    }

                progress.text = ArabicFixer.Fix("كل شيء تمام، سيتم تشغيل التطبيقة عاديا", false, false);
                // Only this branch sets scenesLoaded; Logo_JS.GoToMain waits on it when an object
                // named LoadFromOBB exists.
                GameObject.Find("TheFlash").GetComponent<Logo_JS>().scenesLoaded = true;
            }
        }
    }
}
