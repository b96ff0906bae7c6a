public interface ISquishable
{
}
