/*
 * Singleton component that checks internet reachability by pinging a list of addresses one at a
 * time. Each ping runs on its own background thread while a coroutine polls every frame until that
 * thread ends. The first success ends the pass. The result of a pass goes to at most one
 * registered observer per kind through a NetworkChecked_PseudoEvent, and that event survives scene
 * reloads. A check can run once or repeat at a fixed interval.
 */
using System.Collections;
using System.Threading;
using UnityEngine;
using System.Net.NetworkInformation;
using Lanredor.MenuScene;
using System;

namespace Lanredor.Network
{
    public class NetworkInformations : MonoBehaviour
    {
        /* Singleton Class */
        public static NetworkInformations Instance;

        /// <summary>
        /// Created in Awake unless an earlier instance supplied one, so SetObserver and the Remove
        /// methods rely on Awake having run.
        /// </summary>
        public NetworkChecked_PseudoEvent OnNetworkChecked { get; private set; }
        /// <summary>
        /// Only the repeating check is stored, so restarting it can stop the previous loop;
        /// one-shot passes are not tracked and can run alongside it.
        /// </summary>
        private Coroutine continuousCoroutine;

        private System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
        private const int timeout = 3000;
        /// <summary>
        /// Written by the ping thread and read by the coroutine only after that thread has ended.
        /// </summary>
        private bool reachable;
        // The addresses pinged in turn; the scene may set its own list.
        public string[] pingIps = { "8.8.8.8", "208.67.222.222", "74.82.42.42", "85.194.81.182", "195.175.39.39", "180.76.76.76", "200.181.14.3", "197.189.228.154" };

        void Awake()
        {
            // Unity's bool test is false for an instance that has been destroyed, so after a scene
            // reload control reaches the else branch even though Instance still references the old
            // object.
            if (Instance)
             {
                    DestroyImmediate(gameObject);
             }
            else
            {
                // A rebuilt scene's instance keeps the observers of the destroyed one it replaces.
                if (!ReferenceEquals(Instance, null))
                {
                    OnNetworkChecked = Instance.OnNetworkChecked;
                }
                Instance = this;
            }

            OnNetworkChecked = OnNetworkChecked ?? new NetworkChecked_PseudoEvent();
        }

        public void SetObserver(MenuController observer)
        {
            OnNetworkChecked.menuController = observer;
        }

        public void SetObserver(AssetsController observer)
        {
            OnNetworkChecked.assetController = observer;
        }

        public void SetObserver(BannerAndInterstital observer)
        {
            OnNetworkChecked.bannerAndInterstital = observer;
        }

        /// <summary>
        /// Any type other than the three observer classes is ignored.
        /// </summary>
        public void RemoveObserverByType(Type type)
        {
            if (type==typeof(MenuController))
            {
                OnNetworkChecked.menuController = null;
            }else if (type == typeof(AssetsController))
            {
                OnNetworkChecked.assetController = null;
            }else if (type == typeof(BannerAndInterstital))
            {
                OnNetworkChecked.bannerAndInterstital = null;
            }
        }

        public void RemoveAllObservers()
        {
            OnNetworkChecked.menuController = null;
            OnNetworkChecked.assetController = null;
            OnNetworkChecked.bannerAndInterstital = null;
        }

        /// <summary>
        /// The default of -1 runs a single pass; any other value repeats passes forever, waiting
        /// that many seconds between them.
        /// </summary>
        public void StartCheckInternetReachabilityCoroutine(float recheckTime = -1f)
        {
            if(recheckTime != -1f)
            {
                if(continuousCoroutine != null)
                {
                    StopCoroutine(continuousCoroutine);
                }

                continuousCoroutine = StartCoroutine(CheckInternetReachability(recheckTime));
            }
            else
            {
                 StartCoroutine(CheckInternetReachability(recheckTime));
            }
        }

        private IEnumerator CheckInternetReachability(float recheckTime = -1f)
        {
            // Built once and reused on every repetition.
            WaitForSeconds waitForRecheck = null;

            if (recheckTime!=-1f)
            {
                waitForRecheck = new WaitForSeconds(recheckTime);
            }

            bool continuouslyLocal = true;

            while (continuouslyLocal)
            {
                if(recheckTime == -1f)
                {
                    continuouslyLocal = false;
                }

                // Reset each pass so a success from an earlier pass cannot carry into this one.
                reachable = false;

                for (int i = 0; i < pingIps.Length; i++)
                {
                    // The coroutine waits for this thread to end before the loop advances, so the
                    // lambda's captured i still names the current address when the thread reads
                    // it.
                    Thread thread = new Thread(() => CheckInternetReachability(pingIps[i]));
                    thread.Start();

                    // Yielding once per frame keeps the blocking ping off the main thread;
                    // example: if the first two addresses fail and the third replies, three
                    // threads run and the pass reports true.
                    while (thread.IsAlive)
                    {
                        yield return null;
                    }

                    thread = null;

                    if (reachable)
                    {
                        break;
                    }

                }

                // Reports false only after every address in the list has failed.
                OnNetworkChecked.Dispatch(reachable);

                if(recheckTime != -1f)
                {
                    yield return waitForRecheck;
                }
            }
        }

        private void CheckInternetReachability(string ip)
        {
            try
            {
                // Blocks up to the 3000 ms timeout for each address; any non-success status, such
                // as a timeout, counts as unreachable.
                PingReply pingReply = ping.Send(ip, timeout);
                reachable = pingReply.Status == IPStatus.Success;
            }
            catch (System.Exception e)
            {
                reachable = false;
                Debug.LogError("network check error: " + e);
            }

        }
    }
}
