/*
 * Response envelope of code, message and data; Current builds a new success instance on every
 * read.
 */
namespace Jalrano;
public class ResultValue
{
    public static ResultValue Current => new ResultValue
    {
        Code = CodeStatus.OK,
        Data = null,
        Msg = "success"
    };


    public CodeStatus Code { get; set; }


    public string? Msg { get; set; }


    public dynamic? Data { get; set; }


}
