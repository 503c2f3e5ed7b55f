namespace CydaNia.Localization.ImageFactory
{
    public enum CydaNiaIcon
    {
        Logo,
        Report,
        ArmorKey
    }
}
