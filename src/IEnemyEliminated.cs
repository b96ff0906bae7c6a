public interface IEnemyEliminated
{
    void EnemyEliminated(float pointsToAdd);
}
