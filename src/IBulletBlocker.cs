public interface IBulletBlocker
{
    void BulletBlock();
}
