// A retry count as an analytics parameter; 10 and more are one group.
public class RetryType
{
    private const int MAX_RETRY = 10;

    private readonly int _retryTimes;

    public RetryType(int retryTimes)
    {
        _retryTimes = retryTimes;
    }

    public string GetKeyString()
    {
        return "retry";
    }

    public string GetValueString()
    {
        return _retryTimes >= MAX_RETRY ? MAX_RETRY + "+" : _retryTimes.ToString();
    }
}
