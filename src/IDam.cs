public interface IDam
{
    void Dam(float damageAmount, string typeOfDamage);
}
