/// <summary>
/// Serializable data record for one course, with public fields and no behaviour.
/// </summary>
[System.Serializable]
public class CourseModel
{
    public int CourseId;
    public string CourseName;
    public int Difficulty;
    public int HoleNumber;
    public int[] Pars;
    public int Popularity;
    public double CreatedTime;
    public string ImageAddress;
}
