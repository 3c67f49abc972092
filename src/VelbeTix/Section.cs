/*
 * Holds the details, homework, scores and progress for one section, plus the marking period chosen
 * for it; the class has no logic.
 */
using System.Data.Common;
using VelbeTix;

namespace VelbeTix
{
public class Section
{       
    public StudentSectionInfo sectionInfo;
    public SectionClassHomeWorkInfo[] homeworks;
    public SectionClassHomeWorkInfo homework;
    public StudentScoresInfo studentScoresInfo;
    public ScoresInfo score;
    public StudentProgress progress;
    public int selectedMarkingPeriod;

    public Section() { }
}
}
