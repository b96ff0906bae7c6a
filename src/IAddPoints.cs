public interface IAddPoints
{
}
