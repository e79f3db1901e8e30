/*
 * Serializable exception for an invalid topic, offering only the three standard Exception
 * constructors and no extra data.
 */
using System;

[Serializable]
public class InvalidTopicException : Exception
{
    public InvalidTopicException()
    {
    }

    public InvalidTopicException(string message)
        : base(message)
    {
    }

    public InvalidTopicException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
