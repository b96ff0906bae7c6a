public interface IPlayerDied
{
    void PlayerDied();
}
