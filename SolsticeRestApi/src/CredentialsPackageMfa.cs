/*
 * Nests a nullable MfaCredentialsModel under Credentials in a request body.
 */
using Solstice.Common;

public class CredentialsPackageMfa
{
    public MfaCredentialsModel? Credentials { get; set; }
}
