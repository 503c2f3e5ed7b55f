namespace CydaNia.Localization
{
    /// <summary>
    /// Designer component that marks a form whose resources come through ResourceManagerProvider.
    /// </summary>
    public class ResourceManagerSetter : System.ComponentModel.Component
    {
    }
}
