/* SoundName - 音效资源名称，编辑器写死用于索引
 * 规则：风格-功能
 */
public enum SoundName
{
    //背景音乐
    bgm_main = 0,
    /// <summary>
    /// The two background music entries take 0 and 1. Every value in this enum is explicit, so each
    /// name keeps a stable integer.
    /// </summary>
    bgm_guiyi = 1,

    //音效
    effect_uiclick = 2,
    effect_gameclick = 3,
    /// <summary>
    /// Window_Result picks effect_failed and effect_success from an array indexed by panel type: 0
    /// plays failed and 1 plays success.
    /// </summary>
    effect_failed = 4,
    effect_success = 5,
    effect_timeOver = 6,

    /// <summary>
    /// From here the effect values continue one by one without gaps up to 69.
    /// </summary>
    effect_wwgk = 7,
    effect_xhp = 8,
    effect_sp = 9,
    effect_gm = 10,
    effect_dui = 11,
    effect_mmsh = 12,
    effect_hmsh = 13,
    effect_burn = 14,
    effect_boom = 15,
    effect_laugh1 = 16,
    effect_qm = 17,
    effect_broken = 18,
    effect_cola = 19,
    effect_happy = 20,
    effect_fuckq = 21,
    effect_deep = 22,
    effect_sm = 23,
    effect_dianliu = 24,
    effect_switch = 25,
    effect_up = 26,
    effect_kami = 27,
    effect_stick = 28,
    effect_water = 29,
    effect_defen = 30,
    effect_hit = 31,
    effect_cry = 32,
    effect_gameStart = 33,
    effect_throw = 34,
    effect_light = 35,
    effect_fall = 36,
    effect_wohe = 37,
    effect_camera = 38,
    effect_dida = 39,
    effect_fly = 40,
    effect_dizziness = 41,
    effect_wang1 = 42,
    effect_wang2 = 43,
    effect_adml = 44,
    effect_bird = 45,
    effect_mofa = 46,
    effect_phone1 = 47,
    effect_emm = 48,
    effect_ligher = 49,
    effect_mada = 50,
    effect_laugh2 = 51,
    effect_a = 52,
    effect_hand = 53,
    effect_omlt = 54,
    effect_crow = 55,
    effect_cjsyr = 56,
    effect_fan = 57,
    effect_ql = 58,
    effect_cr = 59,
    effect_magic = 60,
    effect_dulululu = 61,
    effect_xiadao = 62,
    effect_hu = 63,
    effect_maoyan = 64,
    effect_hhh = 65,
    effect_ao = 66,
    effect_dzt = 67,
    effect_freeze = 68,
    /// <summary>
    /// This is the last entry. A name added after it without a value would take 70, so the sequence
    /// continues unbroken.
    /// </summary>
    effect_xx = 69,
}
