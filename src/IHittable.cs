/// <summary>
/// Contract for anything that can be damaged, taking an integer damage amount.
/// </summary>
public interface IHittable
{
    void TakeDamage(int damage);
}
