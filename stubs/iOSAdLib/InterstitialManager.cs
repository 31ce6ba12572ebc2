// Stand-in for the iOS interstitial library (runs a chain of ad networks on iOS): only the members the game calls.
using System;
using System.Collections.Generic;

namespace iOSAdLib
{
    public class InterstitialManager
    {
        /// <summary>The one manager; a test may replace it with a fresh one.</summary>
        public static InterstitialManager Instance = new InterstitialManager();

        /// <summary>Whether the manager is running its ad chain.</summary>
        public bool IsRunning;

        /// <summary>The providers in their running order.</summary>
        public List<ProviderSettings> Providers = new List<ProviderSettings>();

        /// <summary>The names of the networks that have an ad ready.</summary>
        public static List<string> NetworksWithAd = new List<string>();

        /// <summary>Each network whose ad was shown, in order.</summary>
        public static List<string> Shown = new List<string>();

        /// <summary>
        /// Runs the chain: tries the providers in order, skips those whose "enabled" is false, shows the
        /// first whose network has an ad, then calls back true, or false when none showed.
        /// </summary>
        public void Run(Action<bool> finished)
        {
            IsRunning = true;
            object enabled;
            ProviderSettings shown = Providers.Find(p => !(p.Parameters.TryGetValue("enabled", out enabled) && false.Equals(enabled))
                && NetworksWithAd.Contains(p.Name));
            if (shown != null)
            {
                Console.WriteLine("[Interstitial] " + shown.Name);
                Shown.Add(shown.Name);
            }
            IsRunning = false;
            finished(shown != null);
        }

        public void Initialize(List<ProviderSettings> providers)
        {
            Providers = new List<ProviderSettings>(providers);
        }

        public void SetParameterForAll(string key, object value)
        {
            foreach (ProviderSettings provider in Providers)
            {
                provider.SetParameter(key, value);
            }
        }

        public void SetProviderParameter(string name, string key, object value)
        {
            ProviderSettings provider = Providers.Find(p => p.Name == name);
            if (provider != null)
            {
                provider.SetParameter(key, value);
            }
        }

        /// <summary>Puts the named providers in the given order; others are dropped.</summary>
        public void SetOrder(List<string> names)
        {
            List<ProviderSettings> ordered = new List<ProviderSettings>();
            foreach (string name in names)
            {
                ProviderSettings provider = Providers.Find(p => p.Name == name);
                if (provider != null)
                {
                    ordered.Add(provider);
                }
            }
            Providers = ordered;
        }

        /// <summary>One network's settings: the class that runs it, its name and its parameters.</summary>
        public class ProviderSettings
        {
            public string ClassName;
            public string Name;
            public IDictionary<string, object> Parameters = new Dictionary<string, object>();

            public ProviderSettings(string className)
            {
                ClassName = className;
            }

            public void SetParameter(string key, object value)
            {
                Parameters[key] = value;
            }
        }
    }
}
