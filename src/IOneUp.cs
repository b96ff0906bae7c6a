public interface IOneUp
{
    void OneUp();
}
