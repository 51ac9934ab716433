/*
 * Declares the game's dependency bindings, each type bound to itself. Types in singleton scope get
 * one instance for the container's whole life. Types bound with the scoper get one instance per
 * object the scoper returns, so they are shared only while that object stays the same, for example
 * within one scene.
 */
using System;
using Ninject;
using Ninject.Modules;
using Ninject.Activation;
using Game;

namespace Game {
    public class GameModule : NinjectModule {
        private Func<IContext, object> scoper;

        public GameModule(Func<IContext, object> sceneScoper) {
            scoper = sceneScoper;
        }

        public override void Load() {
            Bind<ZombieSoundBoard>().ToSelf().InSingletonScope();
            Bind<UnityZombieSpawner>().ToSelf().InScope(scoper);
            Bind<Orchestrator>().ToSelf().InScope(scoper);
            Bind<Player>().ToSelf().InScope(scoper);
            Bind<EventManager>().ToSelf().InScope(scoper);
            Bind<ZombiePool>().ToSelf().InScope(scoper);
            Bind<Microphone>().ToSelf().InScope(scoper);
            Bind<SoldierRegistry>().ToSelf().InScope(scoper);
            Bind<PhysicsUtil>().ToSelf().InScope(scoper);
            Bind<NavigationUtil>().ToSelf().InScope(scoper);
            Bind<ZombucksAccount>().ToSelf().InSingletonScope();       
            Bind<TapjoyNotifier>().ToSelf().InSingletonScope();
            Bind<TapjoyProxy>().ToSelf().InSingletonScope();
			Bind<UnityInventoryDatabase>().ToSelf().InSingletonScope();
			Bind<ResearchLab>().ToSelf().InSingletonScope();
			Bind<GunConfigurationManager>().ToSelf().InSingletonScope();
            Bind<UserInfo>().ToSelf().InSingletonScope();
            Bind<ReferralsProxy>().ToSelf().InSingletonScope();
            Bind<ConfigManager>().ToSelf().InSingletonScope();
            Bind<DailyRewardService>().ToSelf().InSingletonScope();
            Bind<CorpusConfig>().ToSelf().InSingletonScope();
            // Supplies the named string referralsServiceUrl from the REFERRALS_SERVICE_URL
            // environment variable, falling back to a fixed default when that variable is unset.
            Bind<string>().ToConstant<string>(Environment.GetEnvironmentVariable("REFERRALS_SERVICE_URL") ?? "http://referrals-service.example").Named("referralsServiceUrl");
            
        }
    }
}
