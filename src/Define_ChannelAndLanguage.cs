/// <summary>
/// Four enums, each starting at zero, with later members counting up by one.
/// </summary>
public enum ChannelType {
	SDK = 0,
	Default,
}

public enum PayVersionType {
    ShenHe = 0,
    LiBaoBai,
    LiBaoHei,
    IOS,
}

public enum PlatformType {
    YiDong = 0,
    DianXin,
    LianTong,
}

public enum LanguageType {
	CN = 0,
	EN,
}
