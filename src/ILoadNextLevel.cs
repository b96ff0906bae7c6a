public interface ILoadNextLevel
{
    void LoadNextLevel();
}
