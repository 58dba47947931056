/*
 * Declares the supported display languages, the keys for localized text entries, and an
 * event-system handler interface whose implementers refresh their UI.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace AutoLocalization
{
    public enum AvailableLanguage
    {
        /// <summary>
        /// Starting at 1 makes Japanese 2, ChineseSimplified 3 and Korean 4, so no language has the
        /// value 0.
        /// </summary>
        English=1,

        Japanese,
        ChineseSimplified,
        Korean

    }

    public enum LocalizedTextKey
    {
        Manual1,
        Manual2,
        Manual3,
        Total,
        Player,
        Perfect,
        Advice1,
        Advice2,
        Itemnotuse,
        Timestopper,
        Directionprediction,
        Fingerprediction,
        Wait,
        TS30,
        DP30,
        FD30,
        VP
        
    }



    public interface LocalizerInterface : IEventSystemHandler
    {
        void UpdateUI();
    }

}
