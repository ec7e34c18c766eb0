// Error codes of the server's answers.
public enum enErrorCode
{
    ErrSucceed = 0,
}
