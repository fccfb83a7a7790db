namespace GoogleMobileAds.Api
{
/// <summary>
/// Represents the gender of a user of the app.
/// </summary>
public enum Gender
{
    /// <summary>
    /// Unknown is declared first, so it is zero and is the value of any unset Gender.
    /// </summary>
    Unknown,  // Gender of the user is unknown. This is the default value.
    Male,     // The user is a male.
    Female,   // The user is a female.
};
}
