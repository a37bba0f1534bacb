/// <summary>
/// The shotgun: its ammo is kept and shown as a magazine weapon's.
/// </summary>
public class ShotgunController : WeaponController
{
}
