using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enum that represents gender as male, female or unknown.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is ordinal 0, so it is the default value of an unset Gender.
        /// </summary>
        Unknown, Male, Female
    }

    /// <summary>
    /// Enum that represents the NativeAdType. This specification is defined
    /// in public/ad_formats/native/native_ad_format_spec.h in the native
    /// ad plugin.
    /// </summary>
    public enum NativeAdType
    {
        CustomTemplate,
    }
}
