using System.IO;

public class MyFile
{
	// 폴더와 파일 이름으로 파일 전체를 읽는다
	public static byte[] ReadAllbytes(string folder, string filename)
	{
		return File.ReadAllBytes(Path.Combine(folder, filename));
	}
}
