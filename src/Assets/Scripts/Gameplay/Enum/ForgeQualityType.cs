// The qualities a forged equipment can come out with: WU the lowest (1) to SHEN the highest (6).
public enum ForgeQualityType
{
    WU = 1,
    SHEN = 6,
}
