/// <summary>
/// The kernel's settings: Ninject's defaults.
/// </summary>
public class UnityNinjectSettings : Ninject.INinjectSettings
{
}
