public interface IScoreLifeUpdate
{
}
