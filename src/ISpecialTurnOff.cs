public interface ISpecialTurnOff
{
    void SpecialOff();
}
