#pragma warning disable 1591

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
public delegate void GetAllQuizActivityforClassCompletedEventHandler(object sender, GetAllQuizActivityforClassCompletedEventArgs e);

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
public delegate void GetQuestionByQuestionIDCompletedEventHandler(object sender, GetQuestionByQuestionIDCompletedEventArgs e);
