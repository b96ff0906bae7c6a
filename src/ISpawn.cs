public interface ISpawn
{
    void Spawn();
}
