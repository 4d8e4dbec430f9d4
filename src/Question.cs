/*
 * Shows a random multiple-choice question each time the panel is enabled and reports one answer
 * through OnAnswered. OnEnable fills the texts and records the correct index; the three buttons,
 * wired in Start, report 1, 2 and 3 to AnswerClicked, which accepts only the first click.
 */
using TMPro;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Question : MonoBehaviour
{
    public MCQQuestionList mcqList;
    public Action<bool> OnAnswered;

    public TextMeshProUGUI  questionTxt;
    public List<TextMeshProUGUI> AnsTxts;
    public Button AnsBtn1, AnsBtn2, AnsBtn3;

    public bool isAnswered = false;
    public GameObject hint;

    private int correctAnswer = 0;
    private SFXManager sfxManager;
    private void OnEnable()
    {
        // Needs a non-empty question list, and each question needs at least AnsTxts.Count answers.
        int rand = UnityEngine.Random.Range(0, mcqList.questions.Count);
        questionTxt.GetComponent<UIText>().Text = mcqList.questions[rand].question;
        for (int i = 0; i < AnsTxts.Count; i++)
        {
            AnsTxts[i].GetComponent<UIText>().Text = mcqList.questions[rand].answers[i];
        }
        // Buttons report 1-based indices, so rightAnswerIndex must use the same 1 to 3 numbering
        // to match.
        correctAnswer = mcqList.questions[rand].rightAnswerIndex;
        isAnswered = false;
        hint.transform.localScale = new Vector3(0.1f, 1, 1);
        LeanTween.scaleX(hint, 1, 0.8f).setEaseOutBack();
    }

    private void Start()
    {
        AnsBtn1.onClick.AddListener(() => AnswerClicked(1));
        AnsBtn2.onClick.AddListener(() => AnswerClicked(2));
        AnsBtn3.onClick.AddListener(() => AnswerClicked(3));

        sfxManager = ServiceLocator.GetService<SFXManager>();
    }

    public void BtnClicked()
    {
        sfxManager.BtnClicked();
    }
    private void AnswerClicked(int ansIndex)
    {
        // Later clicks are ignored until OnEnable resets the flag.
        if (isAnswered)
        {
            return;
        }
        isAnswered = true;
        if (ansIndex == correctAnswer)
        {
            if (OnAnswered != null)
            {
                OnAnswered(true);
            }
        }
        else
        {
            if (OnAnswered != null)
            {
                OnAnswered(false);
            }
        }
        BtnClicked();

    }
}
