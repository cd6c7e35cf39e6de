namespace com.eldaza.ph.gen
{
    /// <summary>
    /// Each fossil value is its matching normal value plus 6; for example, kFossil_3 = 9 =
    /// kNormal_3 + 6. Keep the two runs the same length.
    /// </summary>
    public enum TileType
    {
        kNormal_1 = 1, // 일반(노)블록
        kNormal_2 = 2, // 일반(노)블록
        kNormal_3 = 3, // 일반(노)블록
        kNormal_4 = 4, // 일반(노)블록
        kNormal_5 = 5, // 일반(노)블록
        kNormal_6 = 6, // 일반(노)블록
        kFossil_1 = 7, // 화석(잠금)블록
        kFossil_2 = 8, // 화석(잠금)블록
        kFossil_3 = 9, // 화석(잠금)블록
        kFossil_4 = 10, // 화석(잠금)블록
        kFossil_5 = 11, // 화석(잠금)블록
        kFossil_6 = 12, // 화석(잠금)블록
    }
}
