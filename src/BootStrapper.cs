/*
 * At start-up, resolves several services from the injector and starts a referrals poll. It then
 * loads the intro level on first boot and the map level otherwise.
 */
using Ninject;
using UnityEngine;

class BootStrapper : MonoBehaviour
{
            public void Start()
            {	
            		fluffHeap ();

					Game.ReferralsProxy proxy = UnityInjector.get ().Get<Game.ReferralsProxy> ();
					proxy.poll ();

            		Game.IAnalytics analytics = UnityInjector.get ().Get<Game.IAnalytics>();
                    var userInfo = UnityInjector.get().Get<Game.UserInfo>();
                    Game.ZombucksAccount zombucks = UnityInjector.get().Get<Game.ZombucksAccount>();

                    // The resolved services are kept only in locals; asking Ninject for them makes
                    // it create or reuse each one now.
                    Game.ConfigManager configManager = UnityInjector.get().Get<Game.ConfigManager>();

                if( userInfo.FirstBoot ){
                    LoadingController.loadLevel("intro");
                } else {
                    LoadingController.loadLevel("map");
                }
            }

         /// <summary>
         /// Allocates 1024 arrays of 1024 bytes, about 1 MiB in total, which nothing holds once the
         /// method returns.
         /// </summary>
         private void fluffHeap()
         {
               byte[][] bytes = new byte[1024][];
               for (int i = 0; i < 1024; i++)
               {
                      bytes[i] = new byte[1024];
               }
         }
}
