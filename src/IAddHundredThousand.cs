public interface IAddHundredThousand
{
    void AddHundredThousand();
}
