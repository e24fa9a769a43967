// Stand-in for the SponsorPay (Fyber) SDK's Unity plugin: the object that the native SDK sends its
// answers to. Here it runs the plugin's answers on later frames, and takes what a player does on the
// network's own screens (the offer wall), e.g. from the host: send SponsorPayPlugin CompleteOffer 2.
using System;
using System.Collections;
using UnityEngine;

namespace SponsorPay
{
    public class SponsorPayPluginMonoBehaviour : MonoBehaviour
    {
        private static SponsorPayPluginMonoBehaviour instance;
        private SponsorPayPlugin plugin;

        /// <summary>The app's one plugin, kept across levels.</summary>
        public static SponsorPayPlugin PluginInstance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("SponsorPayPlugin");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<SponsorPayPluginMonoBehaviour>();
                    instance.plugin = new SponsorPayPlugin(instance);
                }
                return instance.plugin;
            }
        }

        /// <summary>Runs an answer after the given seconds, or on the next frame.</summary>
        internal void Later(float seconds, Action answer)
        {
            StartCoroutine(Answer(seconds, answer));
        }

        IEnumerator Answer(float seconds, Action answer)
        {
            if (seconds > 0) yield return new WaitForSeconds(seconds);
            else yield return null;
            answer();
        }

        /// <summary>The player completes an offer on the open offer wall.</summary>
        public void CompleteOffer(string offerId) { plugin.CompleteOffer(offerId); }

        /// <summary>The player closes the offer wall.</summary>
        public void CloseOfferWall() { plugin.CloseOfferWall(); }
    }
}
