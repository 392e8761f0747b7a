/// <summary>
/// Holds one field name, "userid", spelled all lower-case, unlike NETFields.K_USER_ID's "userId".
/// </summary>
public class DBQueryFields 
{
    public const string BILL_FIELD_USERID = "userid";
}
