 
/// <summary>
/// Event kinds numbered 0 to 16 with explicit values, so reordering the members keeps each number;
/// Move is 0 and so the default.
/// </summary>
public enum EventType
{
    Move             =  0,
    DamageHp         =  1,
    HealHp           =  2,
    UseItem          =  3,
    GetItem          =  4,
    SwitchOn         =  5,
    SwitchOff        =  6,
    Battle           =  7,
    Done             =  8,
    Next             =  9,
    QuestClear       = 10,
    GetItemImmediate = 11,
    NextFloor        = 12,
    Jump             = 13,
    BattleOption     = 14,
    MaxHp            = 15,
    QuestNotClear    = 16,
}
