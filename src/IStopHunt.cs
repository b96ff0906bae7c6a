public interface IStopHunt
{
    void StopHunt();
}
