/*
 * Holds one optional observer of each of three kinds; NetworkInformations owns the instance and
 * sets or clears its fields, then passes each reachability result through Dispatch.
 */
using Lanredor.MenuScene;

namespace Lanredor.Network
{
    public class NetworkChecked_PseudoEvent
    {
        public AssetsController assetController;
        public MenuController menuController;
        public BannerAndInterstital bannerAndInterstital;

        public NetworkChecked_PseudoEvent()
        {
        }

        /// <summary>
        /// Null slots are skipped, so a result is dropped when no observer is set; set observers
        /// are told in the order menu, assets, banner.
        /// </summary>
        public void Dispatch(bool reachable)
        {
            if (menuController!=null)
            {
                menuController.NetworkChecked(reachable);
            }

            if (assetController!=null)
            {
                assetController.SetNetworkCheckDone(reachable);
            }

            if (bannerAndInterstital != null)
            {
                bannerAndInterstital.NetworkChecked(reachable);
            }
        }
    }
}
