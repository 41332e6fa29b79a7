/*
 * Chooses a routine of yhGetLAS by the number of command-line arguments: 2 exports points as text,
 * 3 filters by classification, 4 thins the cloud, 5 converts coordinates, and any other count does
 * nothing. Errors are printed by the handlers below, and the completion line is printed in every
 * case.
 */
using System;
using HelloWordLAS;

class Program
{
    static void Main(string[] args)
    {
        try
        {
            if (args.Length == 3)
            {
                // The first argument is the class code; a negative value keeps every point.
                yhGetLAS.yhGetClassification(int.Parse(args[0]), args[1], args[2]);//是否指定分类，目前入参指定
            }
            else if (args.Length == 2)
            {
                yhGetLAS.yhGetDat(args[0], args[1]);
            }
            else if (args.Length == 4)
            {
                // Parse errors in this mode are passed on to the handlers below, which print them
                // before the completion line as in the other modes.
                try
                {
                    yhGetLAS.yhGetDat(double.Parse(args[0]), double.Parse(args[1]), args[2], args[3]);
                }
                catch
                {
                    throw;
                }
            }
            else if (args.Length == 5)
            {
                // Only the first four of the five arguments are used.
                yhGetLAS.yhCV(args[0], args[1], args[2], args[3]);
            }
        }
        catch (LibLAS.LASException e)
        {
            Console.WriteLine("\nLASException! Msg: {0}", e.Message);
        }
        catch (System.SystemException e)
        {
            Console.WriteLine("\nException! Msg: {0}", e.Message);
        }
        catch
        {
            Console.WriteLine("Unknown exception caught");
        }
        finally
        {
            Console.WriteLine("任务完成！");
        }
    }
}

namespace HelloWordLAS
{
    internal class yhdycsf
    {
    }
}
