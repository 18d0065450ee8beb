/*
 * Opens the Android share sheet with a plain-text message followed by a store link for this app's
 * package, after a one-second delay. Start builds the link from the package name, Share starts
 * ShareContent unless one is already running, and isProcessing blocks overlapping shares until the
 * coroutine ends. In the editor the coroutine only waits and resets the flag.
 */
using System.Collections;
using UnityEngine;

namespace Lanredor {
    public class NativeShare : MonoBehaviour {
        public string subject;
        public string ShareMessage;
        private bool isProcessing;
        private string url = string.Empty;

        private void Start() {
            // Built once in Start, so Share must not run before Start has.
            url = "https://play.google.com/store/apps/details?id=" + AndroidNativeFunctions.GetAppInfo().packageName +
                  "&referrer=utm_source%3DButton%26utm_campaign%3DSHARE";
        }

        public void Share() {
            if (!isProcessing) {
                StartCoroutine(ShareContent());
                GeneralSettings.showSplash = false;
            }

            // The click sound plays even when a share is already in progress.
            SoundManager.Instance.SoundClickPlay();
        }

        public IEnumerator ShareContent() {
            isProcessing = true;
            yield return new WaitForSeconds(1f);

            if (!Application.isEditor) {
                string chooserTitle = "Share";

                // The using blocks release the Java object proxies once startActivity has been
                // called.
                using (var intentClass = new AndroidJavaClass("android.content.Intent")) {
                    using (var intentObject = new AndroidJavaObject("android.content.Intent")) {
                        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
                        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"),
                            ShareMessage);
                        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
                        // putExtra replaces the earlier value for the same key, so the shared text
                        // is the message, a space and the link.
                        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"),
                            ShareMessage + " " + url);
                        intentObject.Call<AndroidJavaObject>("setType", "text/plain");

                        AndroidJavaObject chooser =
                            intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, chooserTitle);
                        AndroidNativeFunctions.currentActivity.Call("startActivity", chooser);
                    }
                }
            }

            isProcessing = false;
        }
    }
}
