namespace ValvaTo.Model;

/// <summary>
/// The signed-in user's account as the backend keeps it; LoginService builds one from the sign-in
/// SDK and the backend answers with the stored one.
/// </summary>
public class AccountDto
{
    public string? evritraUserId { get; set; }
    public string? evritraUserToken { get; set; }
    public string? evritraAppId { get; set; }
    public string? userName { get; set; }
    public string? alias { get; set; }
    public string? avatar { get; set; }
    /// <summary>
    /// yyyy-MM-dd once LoginService has read it; null when never a member.
    /// </summary>
    public string? memberExpirationDate { get; set; }
    /// <summary>
    /// 1 会员
    /// </summary>
    public int isMember { get; set; }
}
