/// <summary>
/// Values group by tens and leave gaps (3, 8–10 unused); what param means depends on the member.
/// </summary>
public enum ItemEventType
{
    Heal              =  1,  // param = 回復量
    Damage            =  2,  // param = 被ダメ量
    BarrierValueLess  =  4,  // if_param = themeValue, param = 実行ステップ
    BarrierValueMore  =  5,  // if_param = themeValue, param = 実行ステップ
    BarrierValueEqual =  6,  // if_param = themeValue, param = 実行ステップ
    BarrierIndex      =  7,  // if_param = themeValue, param = 実行ステップ
    ChangePow         = 11,  // 力の変化
    ChangeTec         = 12,  // 技の変化
    ChangeInt         = 13,  // 知の変化
    SwitchOn          = 21,  // s[param]=trueにする
    Message           = 31,  // message param
}
