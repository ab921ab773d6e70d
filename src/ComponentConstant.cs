/// <summary>
/// Components shared across scenes; API_MANAGER is set in GameInitialization.Init.
/// </summary>
public class ComponentConstant
{
    public static APIManager API_MANAGER;
}
