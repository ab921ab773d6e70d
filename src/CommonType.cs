/// <summary>
/// Small shared types: an integer getter interface, a show/hide loading mediator, and enums for
/// scenes and volume channels.
/// </summary>
public interface IGetValueable
{
    int GetValue();
}

public interface ILoadingMediator
{
    void Show();
    void Hide();
}

public enum SceneEnum
{
    Startup,
    Splash,
    Tutorial,
    Downloading,
    Main,
    MyPage
}

public enum VolumeType
{
    BGM,
    SE,
    VOICE
}
