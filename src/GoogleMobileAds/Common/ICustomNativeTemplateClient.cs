/*
 * Exposes a loaded custom native template ad, whose assets are looked up by name, text as strings
 * and images as raw bytes.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // An interface for custom native ad clients.
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
