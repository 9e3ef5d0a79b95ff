/// <summary>
/// Values come from declaration order, so inserting or reordering members renumbers all later ones.
/// </summary>
public enum WeaponSkinsType
{
    /// <summary>
    /// Zero, so an unset field reads as None.
    /// </summary>
    None,
    AK47_default,
    AK47_01,
    AK47_02,
    AK47_EmptySlot03,
    AK47_EmptySlot04,
    AK47_EmptySlot05,
    AK47_EmptySlot06,
    AK47_EmptySlot07,
    AK47_EmptySlot08,
    AK47_EmptySlot09,
    AK47_EmptySlot10,
    AWP_default,
    AWP_EmptySlot01,
    AWP_EmptySlot02,
    AWP_EmptySlot03,
    AWP_EmptySlot04,
    AWP_EmptySlot05,
    AWP_EmptySlot06,
    AWP_EmptySlot07,
    AWP_EmptySlot08,
    AWP_EmptySlot09,
    AWP_EmptySlot10,
    BAZOOKA_default,
    BAZOOKA_EmptySlot01,
    BAZOOKA_EmptySlot02,
    BAZOOKA_EmptySlot03,
    BAZOOKA_EmptySlot04,
    BAZOOKA_EmptySlot05,
    BAZOOKA_EmptySlot06,
    BAZOOKA_EmptySlot07,
    BAZOOKA_EmptySlot08,
    BAZOOKA_EmptySlot09,
    BAZOOKA_EmptySlot10,
    SHOTGUN_default,
    SHOTGUN_EmptySlot01,
    SHOTGUN_EmptySlot02,
    SHOTGUN_EmptySlot03,
    SHOTGUN_EmptySlot04,
    SHOTGUN_EmptySlot05,
    SHOTGUN_EmptySlot06,
    SHOTGUN_EmptySlot07,
    SHOTGUN_EmptySlot08,
    SHOTGUN_EmptySlot09,
    SHOTGUN_EmptySlot10,
    SHOTGUN_EmptySlot11
}

/// <summary>
/// Order differs from the skin groups above.
/// </summary>
public enum WeaponType
{
    None,
    ShotGun,
    AWP,
    AK47,
    Bazooka
}
