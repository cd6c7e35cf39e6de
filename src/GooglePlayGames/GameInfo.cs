namespace GooglePlayGames {
  /// <summary>
  /// Stores Game App configuration such as the Google Play Game Application
  /// ID and the iOS client ID.
  /// </summary>
  public static class GameInfo {
    /// <summary>
    /// The unescaped application identifier.
    /// </summary>
    private const string UnescapedApplicationId = "APPID";

    /// <summary>
    /// The unescaped iOS client identifier.
    /// </summary>
    private const string UnescapedIosClientId = "CLIENTID";

    /// <summary>
    /// The application identifier.
    /// </summary>
    public const string ApplicationId = "YOUR_GOOGLE_PLAY_APP_ID";

    /// <summary>
    /// The iOS client identifier.
    /// </summary>
    public const string IosClientId = "__CLIENTID__";

    /// <summary>
    /// Returns a value indicating whether the <see cref="ApplicationId"/> property has been
    /// initialized.
    /// </summary>
    /// <returns>
    /// <c>true</c> if this instance has an Application ID; otherwise, <c>false</c>.
    /// </returns>
    public static bool ApplicationIdInitialized()
    {
        // An unset ID is detected by equality with the placeholder ToEscapedToken builds,
        // "__APPID__". Any other value counts as initialized.
        return !ApplicationId.Equals(ToEscapedToken(UnescapedApplicationId));
    }

     /// <summary>
     /// Returns a value indicating whether the <see cref="IosClientId"/> property has been
     /// initialized.
     /// </summary>
     /// <returns>
     /// <c>true</c> if this instance has an iOS Client ID; otherwise, <c>false</c>.
     /// </returns>
    public static bool IosClientIdInitialized()
    {
        // IosClientId currently equals "__CLIENTID__", so this returns false.
        return !IosClientId.Equals(ToEscapedToken(UnescapedIosClientId));
    }

    /// <summary>
    /// Returns an escaped token for the specified token.
    /// </summary>
    /// <param name="token">Token.</param>
    private static string ToEscapedToken(string token)
    {
        // Example: "CLIENTID" becomes "__CLIENTID__".
        return string.Format("__{0}__", token);
    }
  }
}
